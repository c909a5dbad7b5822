// Stand-in for Revit's API: schedules and material takeoffs of the in-memory model, and their export.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ScheduleFieldDisplayType { Standard, Totals }

    public class ScheduleFieldId
    {
        internal ScheduleFieldId(int index) { Index = index; }
        internal int Index { get; }
    }

    public class SchedulableField
    {
        internal SchedulableField(string name) { Name = name; }
        internal string Name { get; }

        public string GetName(Document document) => Name;
    }

    public class ScheduleField
    {
        private readonly SchedulableField schedulableField;

        internal ScheduleField(SchedulableField schedulableField) { this.schedulableField = schedulableField; }

        /// <summary>
        /// Not read by Export, so no totals are written; Revit computes a total for a field set to
        /// Totals.
        /// </summary>
        public ScheduleFieldDisplayType DisplayType { get; set; }

        public SchedulableField GetSchedulableField() => schedulableField;
    }

    public class ScheduleSortGroupField
    {
        public ScheduleSortGroupField(ScheduleFieldId fieldId) { FieldId = fieldId; }
        public ScheduleFieldId FieldId { get; }
    }

    public class ScheduleDefinition
    {
        private readonly IList<SchedulableField> schedulable;
        internal readonly List<ScheduleField> Fields = new List<ScheduleField>();
        internal readonly List<ScheduleSortGroupField> SortGroupFields = new List<ScheduleSortGroupField>();

        /// <summary>A field for each parameter name of the category's elements, then Count, then the material fields of a takeoff.</summary>
        internal ScheduleDefinition(IEnumerable<Element> elements, bool takeoff)
        {
            var names = elements.SelectMany(e => e.Parameters.Keys).Distinct().ToList();
            names.Add("Count");
            if (takeoff) names.AddRange(new[] { "Material: Name", "Material: Area", "Material: Volume" });
            schedulable = names.Select(n => new SchedulableField(n)).ToList();
        }

        /// <summary>
        /// Stored but not read by Export, which always writes one row per element; in Revit a
        /// schedule that is not itemized merges rows that share their sort/group values.
        /// </summary>
        public bool IsItemized { get; set; }

        public IList<SchedulableField> GetSchedulableFields() => schedulable;

        public IList<ScheduleFieldId> GetFieldOrder() => Enumerable.Range(0, Fields.Count).Select(i => new ScheduleFieldId(i)).ToList();

        public ScheduleField GetField(ScheduleFieldId id) => Fields[id.Index];

        public ScheduleField AddField(SchedulableField field)
        {
            var scheduleField = new ScheduleField(field);
            Fields.Add(scheduleField);
            return scheduleField;
        }

        public bool CanSortByField(ScheduleFieldId id) => id.Index >= 0 && id.Index < Fields.Count;

        public void AddSortGroupField(ScheduleSortGroupField field) => SortGroupFields.Add(field);
    }

    public class ViewScheduleExportOptions
    {
        public string FieldDelimiter { get; set; } = "\t";
        public bool Title { get; set; } = true;
    }

    public class ViewSchedule : Element
    {
        private List<Element> elements;
        private bool takeoff;

        public ScheduleDefinition Definition { get; private set; }

        public static ViewSchedule CreateMaterialTakeoff(Document document, ElementId categoryId) =>
            Create(document, categoryId, true);

        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId) =>
            Create(document, categoryId, false);

        /// <summary>
        /// The area scheme id is ignored, so this gives an ordinary schedule of the category; Revit
        /// uses it to build an area schedule for that scheme.
        /// </summary>
        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId, ElementId areaSchemeId) =>
            Create(document, categoryId, false);

        private static ViewSchedule Create(Document document, ElementId categoryId, bool takeoff)
        {
            var category = document.Settings.Categories.Find(categoryId)
                           ?? throw new ArgumentException("Not a category id.", nameof(categoryId));
            var elements = new FilteredElementCollector(document).OfCategory(category.BuiltInCategory).ToList();
            return document.Add(new ViewSchedule
            {
                Name = category.Name, elements = elements, takeoff = takeoff,
                Definition = new ScheduleDefinition(elements, takeoff)
            });
        }

        /// <summary>
        /// Writes Path.Combine(folder, name): the title where options ask for it, the field names, a blank line, then a row per element (per element
        /// and material on a takeoff), ordered by the sort/group fields in the order they were added.
        /// </summary>
        public void Export(string folder, string name, ViewScheduleExportOptions options)
        {
            var fields = Definition.Fields.Select(f => f.GetSchedulableField().Name).ToList();
            var rows = elements.SelectMany(e => takeoff && e.MaterialQuantities.Count > 0
                    ? e.MaterialQuantities.Select(m => fields.Select(f => Value(e, m, f)).ToArray())
                    : new[] { fields.Select(f => Value(e, null, f)).ToArray() }).ToList();
            IOrderedEnumerable<string[]> sorted = null;
            foreach (var index in Definition.SortGroupFields.Select(s => s.FieldId.Index))
                sorted = sorted == null ? rows.OrderBy(r => r[index], ValueComparer) : sorted.ThenBy(r => r[index], ValueComparer);
            var lines = new List<string> { string.Join(options.FieldDelimiter, fields), "" };
            if (options.Title) lines.Insert(0, Name);
            lines.AddRange((sorted ?? (IEnumerable<string[]>)rows).Select(r => string.Join(options.FieldDelimiter, r)));
            File.WriteAllLines(Path.Combine(folder, name), lines);
        }

        private static string Value(Element element, Newtonsoft.Json.Linq.JObject material, string field)
        {
            if (field == "Count") return "1";
            if (material != null && field.StartsWith("Material: "))
                return (string)material[field.Substring("Material: ".Length).ToLowerInvariant()] ?? "";
            return element.LookupParameter(field)?.AsValueString() ?? "";
        }

        private static readonly Comparer<string> ValueComparer = Comparer<string>.Create((a, b) =>
            double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var x) &&
            double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out var y)
                ? x.CompareTo(y)
                : string.CompareOrdinal(a, b));
    }
}
