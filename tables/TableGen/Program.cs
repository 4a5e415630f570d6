// Writes the game's data files from their JSON sources:
// tables/Table/<Row>.json (an array of rows) becomes src/Resources/Table/<Row>.bytes, a protobuf List<Row>;
// any other tables/<path>.json is one object whose "$type" names its class, and becomes src/Resources/<path>.bytes.
// A member of an abstract [ProtoInclude] type names its subtype by "$type" (first); enums may be written by name.
// Run: dotnet run --project tables/TableGen
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

public static class Program
{
    public static void Main()
    {
        string root = Path.GetFullPath(Path.Combine(UnityEngine.Application.dataPath, "..", "tables"));
        JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        options.Converters.Add(new JsonStringEnumConverter());
        options.TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AddSubtypes } };
        foreach (string file in Directory.GetFiles(root, "*.json", SearchOption.AllDirectories))
        {
            string relative = Path.GetRelativePath(root, file);
            if (relative.StartsWith("TableGen"))
                continue;
            JsonNode node = JsonNode.Parse(File.ReadAllText(file));
            Type type;
            if (Path.GetDirectoryName(relative) == "Table")
            {
                type = typeof(List<>).MakeGenericType(GameType(Path.GetFileNameWithoutExtension(file)));
            }
            else
            {
                type = GameType((string)node["$type"]);
                node.AsObject().Remove("$type");
            }
            object value = node.Deserialize(type, options);
            string output = Path.Combine(UnityEngine.Application.dataPath, "Resources", Path.ChangeExtension(relative, ".bytes"));
            Directory.CreateDirectory(Path.GetDirectoryName(output));
            using (FileStream stream = File.Create(output))
                ProtoBuf.Meta.RuntimeTypeModel.Default.Serialize(stream, value);
            Console.WriteLine(relative + " -> " + Path.GetRelativePath(UnityEngine.Application.dataPath, output));
        }
    }

    private static void AddSubtypes(JsonTypeInfo info)
    {
        if (!info.Type.IsAbstract)
            return;
        foreach (ProtoBuf.ProtoIncludeAttribute include in info.Type.GetCustomAttributes(typeof(ProtoBuf.ProtoIncludeAttribute), false))
        {
            if (info.PolymorphismOptions == null)
                info.PolymorphismOptions = new JsonPolymorphismOptions();
            info.PolymorphismOptions.DerivedTypes.Add(new JsonDerivedType(include.KnownType, include.KnownType.Name));
        }
    }

    private static Type GameType(string name)
    {
        Type type = typeof(TableManager<,>).Assembly.GetType(name);
        if (type == null)
            throw new ArgumentException("no game type " + name);
        return type;
    }
}
