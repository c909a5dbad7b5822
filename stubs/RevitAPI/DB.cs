// Stand-in for Revit's API (Autodesk.Revit.DB): a model is a JSON file of elements with string
// parameters, held in memory. It is no rebuild of Revit, only what the add-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        OST_AreaSchemes, OST_Areas, OST_Ceilings, OST_Columns, OST_Coupler, OST_CurtainWallMullions,
        OST_CurtainWallPanels, OST_CurtaSystem, OST_Doors, OST_DuctAccessory, OST_DuctCurves, OST_DuctFitting,
        OST_DuctInsulations, OST_DuctLinings, OST_DuctSystem, OST_ElectricalCircuit, OST_ElectricalEquipment,
        OST_ElectricalFixtures, OST_FabricationContainment, OST_FabricationDuctwork,
        OST_FabricationDuctworkStiffeners, OST_FabricationHangers, OST_FabricationPipework, OST_FireAlarmDevices,
        OST_FireProtection, OST_Floors, OST_Furniture, OST_FurnitureSystems, OST_GenericModel, OST_IOSModelGroups,
        OST_Levels, OST_LightingDevices, OST_LightingFixtures, OST_MEPAncillaryFraming, OST_Materials,
        OST_MechanicalControlDevices, OST_MechanicalEquipment, OST_MechanicalEquipmentSet, OST_MedicalEquipment,
        OST_PipeAccessory, OST_PipeCurves, OST_PipeFitting, OST_PipeInsulations, OST_PipingSystem,
        OST_PlaceHolderDucts, OST_PlaceHolderPipes, OST_PlumbingEquipment, OST_PlumbingFixtures, OST_Rebar,
        OST_Roads, OST_Roofs, OST_Site, OST_Sprinklers, OST_Stairs, OST_StairsRailing, OST_StructuralColumns,
        OST_StructuralFoundation, OST_StructuralFraming, OST_StructuralStiffener, OST_Topography, OST_Toposolid,
        OST_Walls, OST_Windows
    }

    public enum BuiltInParameter { ALL_MODEL_COST }

    public enum FillPatternTarget { Drafting, Model }

    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);

        public ElementId(int value) { IntegerValue = value; }

        public int IntegerValue { get; }

        public override bool Equals(object obj) => obj is ElementId other && other.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString();
    }

    public class Parameter
    {
        private string value;

        internal Parameter(string value) { this.value = value; }

        /// <summary>
        /// Always false in this stub; Revit reports true for parameters that cannot be set.
        /// </summary>
        public bool IsReadOnly => false;

        /// <summary>
        /// Stores the text whatever the parameter's kind and returns nothing; Revit's Set returns a
        /// bool telling whether the value was set, and a text value does not set a parameter whose
        /// storage type is not text.
        /// </summary>
        public void Set(string newValue) => value = newValue;

        /// <summary>
        /// Kept as invariant text, so AsValueString gives back the raw number; Revit stores a
        /// double in internal units and AsValueString formats it with the document's units.
        /// </summary>
        public void Set(double newValue) => value = newValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public string AsValueString() => value;
    }

    public class Element
    {
        internal readonly Dictionary<string, Parameter> Parameters = new Dictionary<string, Parameter>();
        internal readonly List<JObject> MaterialQuantities = new List<JObject>();

        public ElementId Id { get; internal set; }
        public string Name { get; internal set; }
        public Document Document { get; internal set; }
        internal BuiltInCategory? BuiltInCategory { get; set; }

        /// <summary>Own parameters first, then the shared parameters bound to this element's category.</summary>
        public Parameter LookupParameter(string name)
        {
            if (Parameters.TryGetValue(name, out var parameter)) return parameter;
            if (BuiltInCategory == null || Document == null || !Document.ParameterBindings.Binds(name, BuiltInCategory.Value))
                return null;
            return Parameters[name] = new Parameter(null);
        }

        /// <summary>ALL_MODEL_COST, the one built-in parameter the add-in reads, is the identity parameter Cost.</summary>
        public Parameter get_Parameter(BuiltInParameter parameter) => LookupParameter("Cost");
    }

    public class Color
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public override string ToString() => $"({Red}, {Green}, {Blue})";
    }

    public class Material : Element
    {
        public string MaterialClass { get; set; }
        public Color Color { get; set; }
        public int Transparency { get; set; }
        public ElementId SurfaceForegroundPatternId { get; set; } = ElementId.InvalidElementId;
        public Color SurfaceForegroundPatternColor { get; set; }
        public ElementId SurfaceBackgroundPatternId { get; set; } = ElementId.InvalidElementId;
        public Color SurfaceBackgroundPatternColor { get; set; }
        public ElementId CutForegroundPatternId { get; set; } = ElementId.InvalidElementId;
        public Color CutForegroundPatternColor { get; set; }
        public ElementId CutBackgroundPatternId { get; set; } = ElementId.InvalidElementId;
        public Color CutBackgroundPatternColor { get; set; }

        /// <summary>As in Revit, a name that a material of the document already has is refused.</summary>
        public static ElementId Create(Document document, string name)
        {
            if (new FilteredElementCollector(document).OfCategory(DB.BuiltInCategory.OST_Materials).Any(m => m.Name == name))
                throw new ArgumentException("The name '" + name + "' is already in use for a material.", nameof(name));
            var material = new Material { Name = name, BuiltInCategory = DB.BuiltInCategory.OST_Materials };
            foreach (var identity in new[] { "URL", "Description", "Manufacturer", "Model", "Cost" })
                material.Parameters[identity] = new Parameter(null);
            return document.Add(material).Id;
        }
    }

    public class FillPattern
    {
        public FillPatternTarget Target { get; internal set; }
    }

    public class FillPatternElement : Element
    {
        internal FillPattern Pattern { get; set; }

        public FillPattern GetFillPattern() => Pattern;

        public static FillPatternElement GetFillPatternElementByName(Document document, FillPatternTarget target, string name) =>
            new FilteredElementCollector(document).OfClass(typeof(FillPatternElement)).Cast<FillPatternElement>()
                .FirstOrDefault(p => p.Pattern.Target == target && p.Name == name);
    }

    public class Category
    {
        internal Category(BuiltInCategory builtInCategory)
        {
            BuiltInCategory = builtInCategory;
            // Ids here are -1000 minus the enum position; in Revit a built-in category's id is the
            // BuiltInCategory value itself.
            Id = new ElementId(-1000 - (int)builtInCategory);
        }

        internal BuiltInCategory BuiltInCategory { get; }
        public ElementId Id { get; }
        /// <summary>
        /// The enum name, such as OST_Walls; Revit gives the category's display name, such as
        /// Walls.
        /// </summary>
        public string Name => BuiltInCategory.ToString();

        public static Category GetCategory(Document document, BuiltInCategory builtInCategory) =>
            document.Settings.Categories.get_Item(builtInCategory);
    }

    public class Categories
    {
        private readonly Dictionary<BuiltInCategory, Category> all =
            Enum.GetValues(typeof(BuiltInCategory)).Cast<BuiltInCategory>().ToDictionary(c => c, c => new Category(c));

        [IndexerName("ByBuiltInCategory")]
        public Category this[BuiltInCategory builtInCategory] => get_Item(builtInCategory);

        public Category get_Item(BuiltInCategory builtInCategory) =>
            all.TryGetValue(builtInCategory, out var category) ? category : null;

        internal Category Find(ElementId id) => all.Values.FirstOrDefault(c => c.Id.Equals(id));
    }

    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }

    public class Document
    {
        internal readonly List<Element> Elements = new List<Element>();
        internal int NextId = 1;

        public string Title { get; internal set; }
        public Element ProjectInformation { get; internal set; }
        public Settings Settings { get; } = new Settings();
        public BindingMap ParameterBindings { get; } = new BindingMap();

        internal T Add<T>(T element) where T : Element
        {
            element.Id = new ElementId(NextId++);
            element.Document = this;
            Elements.Add(element);
            return element;
        }

        public Element GetElement(ElementId id) => Elements.FirstOrDefault(e => e.Id.Equals(id));

        /// <summary>
        /// Returns nothing and needs no open transaction; Revit's Delete returns the ids of the
        /// deleted elements and throws when called outside a transaction.
        /// </summary>
        public void Delete(ElementId id) => Elements.RemoveAll(e => e.Id.Equals(id));

        /// <summary>
        /// Reads a model file: {"title", "fillPatterns": [{"name", "target"}], "elements": [{"category", "name",
        /// "parameters": {name: value}, "materials": [{"name", "area", "volume"}]}]}.
        /// </summary>
        internal static Document Open(string path)
        {
            var model = JObject.Parse(File.ReadAllText(path));
            var document = new Document { Title = (string)model["title"] };
            document.ProjectInformation = document.Add(new Element { Name = "Project Information" });
            foreach (var pattern in model["fillPatterns"] ?? new JArray())
                document.Add(new FillPatternElement
                {
                    Name = (string)pattern["name"],
                    Pattern = new FillPattern { Target = (FillPatternTarget)Enum.Parse(typeof(FillPatternTarget), (string)pattern["target"]) }
                });
            foreach (var item in model["elements"] ?? new JArray())
            {
                var category = (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), (string)item["category"]);
                var element = category == BuiltInCategory.OST_Materials ? new Material() : new Element();
                element.Name = (string)item["name"];
                element.BuiltInCategory = category;
                foreach (var parameter in (JObject)item["parameters"] ?? new JObject())
                    element.Parameters[parameter.Key] = new Parameter((string)parameter.Value);
                element.MaterialQuantities.AddRange((item["materials"] ?? new JArray()).Cast<JObject>());
                document.Add(element);
            }
            return document;
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;

        /// <summary>
        /// A collector with no filter lists every element here; Revit throws when a collector
        /// without a filter is iterated.
        /// </summary>
        public FilteredElementCollector(Document document) { elements = document.Elements.ToList(); }

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            elements = elements.Where(e => e.BuiltInCategory == category);
            return this;
        }

        public FilteredElementCollector OfClass(Type type)
        {
            elements = elements.Where(type.IsInstanceOfType);
            return this;
        }

        /// <summary>The stand-in holds no element types, so every element passes.</summary>
        public FilteredElementCollector WhereElementIsNotElementType() => this;

        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Elements created after Start are removed again by RollBack, or by Dispose without Commit.</summary>
    public class Transaction : IDisposable
    {
        private readonly Document document;
        private int firstNewId = -1;

        public Transaction(Document document) { this.document = document; }

        public Transaction(Document document, string name) : this(document) { }

        public void Start() => firstNewId = document.NextId;

        public void Start(string name) => Start();

        public void Commit() => firstNewId = -1;

        /// <summary>
        /// Only removes elements added since Start; parameter changes and deletions stay, whereas
        /// Revit's rollback undoes every change made in the transaction.
        /// </summary>
        public void RollBack()
        {
            if (firstNewId >= 0) document.Elements.RemoveAll(e => e.Id.IntegerValue >= firstNewId);
            firstNewId = -1;
        }

        public void Dispose() => RollBack();
    }

    public class ModelPath
    {
        internal string Path { get; set; }
    }

    public static class ModelPathUtils
    {
        public static string ConvertModelPathToUserVisiblePath(ModelPath path) => path.Path;
    }
}
