// Replaces AYellowpaper's SerializedDictionary: a dictionary that Unity's serializer keeps.
using System;
using System.Collections.Generic;

namespace AYellowpaper.SerializedCollections
{
    [Serializable]
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
