// Stand-in for TNet (TNet.DataNode): a named value with named children; channel and player data are kept in
// one, a child per path.
using System;

namespace TNet
{
    public class DataNode
    {
        public string name;
        public object value;
        public List<DataNode> children = new List<DataNode>();

        public DataNode GetChild(string name)
        {
            foreach (DataNode child in children)
                if (child.name == name)
                    return child;
            return null;
        }

        /// <summary>The child's value as T (converted if it is of another simple type); default if there is none.</summary>
        public T GetChild<T>(string name)
        {
            DataNode child = GetChild(name);
            if (child == null || child.value == null)
                return default(T);
            if (child.value is T)
                return (T)child.value;
            try
            {
                return (T)Convert.ChangeType(child.value, typeof(T));
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return default(T);
            }
        }

        public DataNode SetChild(string name, object value)
        {
            DataNode child = GetChild(name);
            if (child == null)
            {
                child = new DataNode { name = name };
                children.Add(child);
            }
            child.value = value;
            return child;
        }
    }
}
