namespace InterconnectMapper
{
    /// <summary>
    /// One manager text of a package, as shown in the choice lists, with the key it is stored under.
    /// </summary>
    public class ManagerValuesInfo
    {
        public string nameForGUI { get; }
        public string key { get; }

        public ManagerValuesInfo(string text, string key)
        {
            this.nameForGUI = text;
            this.key = key;
        }
    }
}
