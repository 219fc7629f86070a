// Stand-in for Photon PUN's PhotonStream: the values a view's owner writes in OnPhotonSerializeView,
// read back in the same order by a copy. The loopback has no remote copies to send them to, so it is
// data only. Not Photon's code.
using System.Collections.Generic;

public class PhotonStream
{
    private readonly Queue<object> _values = new Queue<object>();

    public PhotonStream(bool write)
    {
        isWriting = write;
    }

    public bool isWriting { get; set; }
    public bool isReading => !isWriting;

    public void SendNext(object value) => _values.Enqueue(value);
    public object ReceiveNext() => _values.Dequeue();
}
