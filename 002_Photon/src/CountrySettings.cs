/*
 * Reads one country's ad settings from a JSON hash: the country and ad provider at top level, and
 * an optional banner image and link from a nested child object.
 */
using Vellatix;

public class CountrySettings : ICodingJsonHash
{
	public string country;
	public string adsProvider;
	public string imageURL;
	public string linkURL;

	public CountrySettings(Hash hash)
	{
		// With a null hash, Encode is skipped and every field stays null.
		if (hash != null)
			Encode(hash);
	}

	#region ICodingJsonHash implementation
	public void Encode (Hash hash)
	{
		hash.TryGet("country", out country, null);
		hash.TryGet("adsProvider", out adsProvider, null);
        // When this child object is absent, imageURL and linkURL stay null.
        Hash deemedyaAd = hash.GetChild("deemedyaAd", false);
        if (deemedyaAd != null)
        {
            deemedyaAd.TryGet("imageURL", out imageURL, null);
            deemedyaAd.TryGet("linkURL", out linkURL, null);
        }
	}
	#endregion
}
