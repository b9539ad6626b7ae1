/*
 * Maps key pairs to values through nested dictionaries; the indexer creates an inner table on
 * first read.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
                this.Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> res;
            this.TryGetValue(key, out res);
            return res;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> res;
        this.TryGetValue(key1, out res);
        
        // Unlike the indexer, this check adds no entry for a missing outer key.
        if (res == null) 
            return false;

        return res.ContainsKey(key2);
    }
}
