namespace RALMEFEN.LuaEngine
{
    /// <summary>
    /// An entry of the Lua help list; the list shows it and its "+" button appends it to the
    /// editor as the example call.
    /// </summary>
    public class LuaCommand
    {
        public string Name { get; }
        public string Description { get; }
        public string Parameters { get; }
        public string Example { get; }

        public LuaCommand(string name, string description, string parameters, string example)
        {
            Name = name;
            Description = description;
            Parameters = parameters;
            Example = example;
        }

        public override string ToString()
        {
            return Example;
        }
    }
}
