namespace ChesterClean
{
    /// <summary>
    /// A key and value read together, as Global.LoadSettings reads each Set entry of
    /// Settings.xml.
    /// </summary>
    class Pair<K, V>
    {
        public K key;
        public V value;

        public Pair(K key, V value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
