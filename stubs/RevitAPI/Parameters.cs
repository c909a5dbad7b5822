// Stand-in for Revit's API: shared parameter files, definitions and category bindings.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ForgeTypeId
    {
        internal ForgeTypeId(string typeId) { TypeId = typeId; }
        public string TypeId { get; }
    }

    public static class SpecTypeId
    {
        public static class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("TEXT");
        }
    }

    public abstract class Definition
    {
        public string Name { get; internal set; }
    }

    public class ExternalDefinition : Definition
    {
    }

    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId type) { Name = name; Type = type; }
        public string Name { get; }
        public ForgeTypeId Type { get; }
    }

    /// <summary>The definitions of one group; Create appends a PARAM line to the shared parameter file.</summary>
    public class Definitions
    {
        internal readonly List<Definition> All = new List<Definition>();
        internal DefinitionGroup Group;

        public Definition this[string name] => All.FirstOrDefault(d => d.Name == name);

        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            var definition = new ExternalDefinition { Name = options.Name };
            All.Add(definition);
            File.AppendAllText(Group.File.Path,
                $"PARAM\t{System.Guid.NewGuid()}\t{options.Name}\t{options.Type.TypeId}\t\t{Group.Id}\t1\t\t1\n");
            return definition;
        }
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(DefinitionFile file, string id, string name)
        {
            File = file;
            Id = id;
            Name = name;
            Definitions = new Definitions { Group = this };
        }

        internal DefinitionFile File { get; }
        internal string Id { get; }
        public string Name { get; }
        public Definitions Definitions { get; }
    }

    public class DefinitionGroups
    {
        internal readonly List<DefinitionGroup> All = new List<DefinitionGroup>();
        internal DefinitionFile File;

        public DefinitionGroup this[string name] => All.FirstOrDefault(g => g.Name == name);

        public DefinitionGroup Create(string name)
        {
            var group = new DefinitionGroup(File, (All.Count + 1).ToString(), name);
            All.Add(group);
            System.IO.File.AppendAllText(File.Path, $"GROUP\t{group.Id}\t{name}\n");
            return group;
        }
    }

    /// <summary>A shared parameter file: tab-separated GROUP and PARAM lines, read when it is opened.</summary>
    public class DefinitionFile
    {
        internal DefinitionFile(string path)
        {
            Path = path;
            Groups = new DefinitionGroups { File = this };
            foreach (var fields in File.ReadAllLines(path).Select(l => l.Split('\t')))
                if (fields[0] == "GROUP" && fields.Length > 2)
                    Groups.All.Add(new DefinitionGroup(this, fields[1], fields[2]));
                else if (fields[0] == "PARAM" && fields.Length > 5)
                    Groups.All.FirstOrDefault(g => g.Id == fields[5])?.Definitions.All.Add(new ExternalDefinition { Name = fields[2] });
        }

        internal string Path { get; }
        public DefinitionGroups Groups { get; }
    }

    public class CategorySet
    {
        internal readonly List<Category> All = new List<Category>();

        public bool Insert(Category category)
        {
            if (All.Contains(category)) return false;
            All.Add(category);
            return true;
        }
    }

    public abstract class Binding
    {
    }

    public abstract class ElementBinding : Binding
    {
        internal CategorySet Categories { get; set; }
    }

    public class InstanceBinding : ElementBinding
    {
    }

    /// <summary>Binds definitions to categories; every element of a bound category then has that parameter.</summary>
    public class BindingMap
    {
        private readonly Dictionary<string, ElementBinding> bindings = new Dictionary<string, ElementBinding>();

        public bool Insert(Definition definition, Binding binding)
        {
            // Needs no open transaction here; Revit requires one to change the document's
            // bindings.
            if (bindings.ContainsKey(definition.Name) || !(binding is ElementBinding elementBinding)) return false;
            bindings[definition.Name] = elementBinding;
            return true;
        }

        internal bool Binds(string name, BuiltInCategory category) =>
            bindings.TryGetValue(name, out var binding) && binding.Categories.All.Any(c => c.BuiltInCategory == category);
    }
}
