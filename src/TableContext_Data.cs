using System.Collections.Generic;

/// <summary>
/// Named constants (a new player's starting values); const_value is parsed as value_type says.
/// </summary>
[System.Serializable]
public class TableContext_Data
{
    public class Constraint_Node
    {
        public enum ValueType
        {
            TYPE_INT,
            TYPE_FLOAT,
            TYPE_STRING,
        }

        public string constraint_name;
        public ValueType value_type;
        public string const_value;
    }

    public List<Constraint_Node> constraint_list = new List<Constraint_Node>();
}
