// Hash is the name the newer scripts give JsonHash: one JSON object class under two names, so an
// Encode(Hash)/Decode(Hash) implements ICodingJsonHash/IDecodingJsonHash.
global using Hash = global::JsonHash;
