/*
 * Holds the caption table as plain serializable rows with no lookup of its own: a reader picks the
 * row by caption_id and the field for the language.
 */
using System.Collections.Generic;

/// <summary>
/// One row per caption id, one column per supported language.
/// </summary>
[System.Serializable]
public class TableContext_Caption
{
    public class Caption_Node
    {
        public string caption_id;
        public string english;
        public string korean;
        public string portuguese;
        public string spanish;
        public string german;
        public string french;
        public string russian;
        public string ch_simplified;
        public string ch_traditional;
        public string indonesian;
        public string vietnamese;
        public string thai;
    }

    /// <summary>
    /// Starts empty, so a table never filled gives no rows rather than null.
    /// </summary>
    public List<Caption_Node> caption_list = new List<Caption_Node>();
}
