/*
 * Runs as a Revit external command that builds one temporary schedule or material takeoff per
 * listed model category in the active document, exports each to a pipe-delimited text file, parses
 * those files back into lists of header-to-value dictionaries, and serializes every list to
 * indented JSON written to disk. Local functions share the command's doc and exportTempPath: the
 * two field functions pick columns by display name, the sort functions add sort entries and
 * totals, and exportCSV writes each file that readCSVNew later opens, so every export must come
 * before its read. If a token file exists, all JSON strings plus the project id and title are
 * passed to Send.send and the response message is shown; otherwise the login form opens and
 * nothing is sent. All schedules are created, exported and deleted inside one transaction, which
 * is committed last.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Material.Importer.UI;
using Material.Importer.Requests;
using Material.Importer.Responses;
using Material.Importer.Utils;

namespace Material_Importer
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so every model
    /// change here must sit inside the Transaction started further down; creating, exporting and
    /// deleting all the schedules happen inside that one transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ScheduleCreation : IExternalCommand
    {
        /// <summary>
        /// Execute runs top to bottom with no try/catch, so any exception on the way, such as a
        /// missing category, too few area schemes or an unreadable file, leaves the method before
        /// the transaction is committed and before Result.Succeeded is returned. The outcome of the
        /// upload reaches the user through dialogs, not through the returned Result.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Stays null unless the token file exists; it is then filled with that file's first
            // line and passed to Send.send.
            string userToken = null;

            // Create the directory if it doesn't exist
            if (!Directory.Exists(Global.tokenDirectoryPath))
            {
                // Made before any other work, even though the token file inside it is read only
                // after all exports; Directory.CreateDirectory also creates any missing parent
                // folders on the way.
                Directory.CreateDirectory(Global.tokenDirectoryPath);
            }

            // Fixed folder shared by exportCSV, which writes each schedule here, and readCSVNew,
            // which combines this path with the same file name to read it back, so both must keep
            // using this one variable.
            string exportTempPath = "C:\\ProgramData\\Cyvivia\\session\\exports\\";

            if (!Directory.Exists(exportTempPath))
            {
                // Made here so that the folder exists before the first exportCSV call writes into
                // it.
                Directory.CreateDirectory(exportTempPath);
            }

            // Get the application and document
            UIApplication uiapp = commandData.Application;
            // Every local function below captures this doc, both to read field display names
            // through GetName(doc) and to act on the model; all schedules are created in and
            // deleted from this document.
            Document doc = uiapp.ActiveUIDocument.Document;


            // Add the selected fields to a material takeoff or schedule
            void createFields(ViewSchedule schedule)
            {
                // Get the collection of schedulable fields
                IList<SchedulableField> schedulableFields = schedule.Definition.GetSchedulableFields();
                // Tracks whether a field named Level has been added during this call, so at most
                // one Level column comes through the switch; being local, it starts false again
                // for each schedule passed in.
                bool foundFirst = false;
                // Fields are appended in the order GetSchedulableFields returns them, not in the
                // order of the case labels below, so the column order of the exported file follows
                // Revit's own list of schedulable fields.
                foreach (SchedulableField sf in schedulableFields)
                {
                    // Reset for each candidate; it records whether this exact schedulable field is
                    // already one of the schedule's columns.
                    bool foundField = false;
                    // GetFieldOrder is re-read on every pass, so fields appended earlier in this
                    // same loop are seen; with M columns already added, each candidate costs up to
                    // M comparisons.
                    foreach (ScheduleFieldId id in schedule.Definition.GetFieldOrder())
                    {
                        // An exact match means this schedulable field is already a column, so
                        // nothing is added for it.
                        if (schedule.Definition.GetField(id).GetSchedulableField() == sf)
                        {
                            foundField = true;
                            break;
                        }
                    }
                    // if we have not found this field, insert the field now
                    if (!foundField)
                    { // this if statement is if there are two fields that have the same display name. example: "Level"
                        // Set when a different schedulable field with the same display name is
                        // already a column. Example: if the takeoff offers two distinct fields
                        // both named Level, the first is added by the switch; when the second is
                        // reached foundField is false, since it is a different field, but this
                        // flag becomes true, so the second is skipped.
                        bool foundOther = false;
                        foreach (ScheduleFieldId id in schedule.Definition.GetFieldOrder())
                        {
                            // Names are compared as exact, case-sensitive strings from GetName for
                            // this document, so a display name that differs only by case or
                            // spacing counts as a different name.
                            if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == sf.GetName(doc))
                            {
                                foundOther = true;
                                break;
                            }
                        }
                        // Only a field that is neither already present nor sharing a display name
                        // with a present column reaches the name switch.
                        if (!foundOther)
                        {
                            // Only display names listed in the cases are added; every other
                            // schedulable field falls through the switch and is left out. Because
                            // the test is on display text, a case label must match the text
                            // exactly as GetName returns it.
                            switch (sf.GetName(doc))
                            {
                                case "Base Constraint":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Base Level":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Top Constraint":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Top Level":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Level":
                                    // Level is the one case with an extra guard: the first
                                    // schedulable field named Level is added and foundFirst then
                                    // blocks any later one within this call.
                                    if (!foundFirst)
                                    {
                                        schedule.Definition.AddField(sf);
                                        foundFirst = true;
                                    }

                                    break;
                                case "Family":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Family and Type":
                                    schedule.Definition.AddField(sf);
                                    break;
                                // The three Material cases supply per-material name, area and
                                // volume columns; for the takeoffs that go on to sortFields, the
                                // area and volume columns are later switched to show totals.
                                case "Material: Name":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Material: Area":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Material: Volume":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Area":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Area Type":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Count":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Name":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Elevation":
                                    schedule.Definition.AddField(sf);
                                    break;
                                // Each case only fires if the category actually offers a field
                                // with that name; when it does not, no column appears and the
                                // exported file simply lacks that header.
                                case "IfcGUID":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Elevation Base":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Structural":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Building Story":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Type":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Length":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Elevation at Bottom":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Elevation at Top":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Unconnected Height":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Height":
                                    schedule.Definition.AddField(sf);
                                    break;
                                case "Width":
                                    schedule.Definition.AddField(sf);
                                    break;
                            }
                        }

                    }
                }

            }
            // Sets sort entries and totals on a schedule whose columns createFields has already
            // added; it only looks at fields present in GetFieldOrder, so calling it first would
            // change nothing. Sort priority follows the order of AddSortGroupField calls: first
            // every level or constraint field in column order, then Family and Type.
            void sortFields(ViewSchedule schedule)
            {

                // Sort the fields and show totals for the material quantities
                foreach (ScheduleFieldId id in schedule.Definition.GetFieldOrder())
                {
                    // Sort by field "Level"
                    if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Level")
                    {
                        // The if/else-if chain means a field can match at most one of the level
                        // names. Example: with columns Family and Type, Base Constraint, Top
                        // Constraint, Material: Area, this loop adds Base Constraint then Top
                        // Constraint, and the second loop adds Family and Type, so it sorts last.
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            // Built from the field id alone, the sort entry sorts ascending by
                            // that field; no other setting of the entry is changed here.
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            // IsItemized is set true before each addition so every element keeps
                            // its own row instead of rows with equal sort values being combined;
                            // setting it again on later matches has no further effect.
                            definition.IsItemized = true;
                            // Each call appends one more sort level, so the first match becomes
                            // the primary sort and later ones only order rows that tie on the
                            // earlier ones.
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Sort by field "Base Constraint"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Base Constraint")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Sort by field "Base Level"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Base Level")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Sort by field "Top Level"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Top Level")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Sort by field "Top Constraint"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Top Constraint")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Show totals for "Material: Area" and "Material: Volume"
                    switch (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc))
                    {
                        case "Material: Area":
                            // The totals switch is separate from the sort chain above, so every
                            // column is checked by both; in this function only Material: Area and
                            // Material: Volume are given totals.
                            schedule.Definition.GetField(id).DisplayType = ScheduleFieldDisplayType.Totals;
                            break;
                        case "Material: Volume":
                            schedule.Definition.GetField(id).DisplayType = ScheduleFieldDisplayType.Totals;
                            break;
                    }

                }
                // Sort by field "Family and Type" after Level and Base constraint
                foreach (ScheduleFieldId id in schedule.Definition.GetFieldOrder())
                {
                    // A second pass over the columns is what places Family and Type after every
                    // level and constraint sort whatever its column position; inside the first
                    // loop its priority would depend on where it sits in the field order.
                    if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Family and Type")
                    {
                        // CanSortByField guards each addition; a field the schedule cannot sort by
                        // stays a plain column and no error is raised.
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                }

            }
            // Called only for the area schedule: sorts by Level, Base Constraint and Base Level in
            // column order and shows totals for Area. It has no Family and Type pass and no Top
            // Level or Top Constraint cases.
            void sortFieldsArea(ViewSchedule schedule)
            {

                // Sort the fields and show totals for the area
                foreach (ScheduleFieldId id in schedule.Definition.GetFieldOrder())
                {
                    // Sort by field "Level"
                    if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Level")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Sort by field "Base Constraint"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Base Constraint")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Sort by field "Base Level"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Base Level")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Show totals for "Area"
                    if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Area")
                    {
                        // This check is a separate if, outside the else-if chain above, so it runs
                        // for every column; totals are set only when the display name is exactly
                        // Area, so Area Type is untouched.
                        schedule.Definition.GetField(id).DisplayType = ScheduleFieldDisplayType.Totals;
                    }

                }
            }
            // Sorts the level schedule by its Elevation column when that column exists and can be
            // sorted; no totals are set here.
            void sortFieldsLevel(ViewSchedule schedule)
            {
                // Sort the fields by "Elevation"
                foreach (ScheduleFieldId id in schedule.Definition.GetFieldOrder())
                {
                    // Sort by field "Elevation"
                    if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Elevation")
                    {
                        // With the ascending default, the lowest level comes first in level.csv
                        // and therefore first in the level JSON array.
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                }
                foreach (ScheduleFieldId id in schedule.Definition.GetFieldOrder())
                {
                    if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Elevation")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                }

            }
            // Add the selected fields to a category schedule
            void createFieldsSchedule(ViewSchedule schedule)
            {
                // Get the collection of schedulable fields
                IList<SchedulableField> schedulableFields = schedule.Definition.GetSchedulableFields();
                bool foundFirst = false;
                // Same two-stage scheme as createFields: skip fields already present, then choose
                // by display name, with a different name list and without the same-display-name
                // check.
                foreach (SchedulableField sf in schedulableFields)
                {
                    bool foundField = false;
                    foreach (ScheduleFieldId id in schedule.Definition.GetFieldOrder())
                    {
                        if (schedule.Definition.GetField(id).GetSchedulableField() == sf)
                        {
                            foundField = true;
                            break;
                        }
                    }
                    // if we have not found this field, insert the field now
                    if (!foundField)
                    {
                        // No same-name check precedes this switch, so for names other than Level a
                        // second schedulable field sharing a listed display name is also added,
                        // giving two columns with one header; readCSVNew then stores both under a
                        // single key and keeps the later column's value.
                        switch (sf.GetName(doc))
                        {
                            case "Base Constraint":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Base Level":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Top Constraint":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Top Level":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Level":
                                // Here foundFirst is the only thing that keeps a second Level
                                // column out.
                                if (!foundFirst)
                                {
                                    schedule.Definition.AddField(sf);
                                    foundFirst = true;
                                }

                                break;
                            case "Family":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Family and Type":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Height":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Width":
                                schedule.Definition.AddField(sf);
                                break;
                            case "IfcGUID":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Length":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Type":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Count":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Elevation at Bottom":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Elevation at Top":
                                schedule.Definition.AddField(sf);
                                break;
                            // These names are tried against every category built with this
                            // function; a category without such fields just gets no column for
                            // them.
                            case "Actual Number of Risers":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Actual Riser Height":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Actual Tread Depth":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Landing Type":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Run Type":
                                schedule.Definition.AddField(sf);
                                break;
                            // Cut, Fill and Excavation Volume on Toposolid are added wherever
                            // offered; sortFieldsSchedule later puts totals on Cut and Fill but
                            // not on the excavation column.
                            case "Cut":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Fill":
                                schedule.Definition.AddField(sf);
                                break;
                            case "Excavation Volume on Toposolid":
                                schedule.Definition.AddField(sf);
                                break;
                            case "OmniClass Number":
                                schedule.Definition.AddField(sf);
                                break;
                            case "OmniClass Title":
                                schedule.Definition.AddField(sf);
                                break;
                        }
                    }
                }

            }
            // Sorts by any of the five level or constraint names in column order and sets totals
            // on Count, Cut and Fill. Unlike sortFields it adds no Family and Type sort entry, so
            // rows that tie on their level values are not sorted further by family and type.
            void sortFieldsSchedule(ViewSchedule schedule)
            {

                // Sort the fields and show totals for the quantities
                foreach (ScheduleFieldId id in schedule.Definition.GetFieldOrder())
                {
                    // Sort by field "Level"
                    if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Level")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Sort by field "Base Constraint"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Base Constraint")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Sort by field "Base Level"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Base Level")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }

                    // Sort by field "Top Constraint"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Top Constraint")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }
                    // Sort by field "Top Level"
                    else if (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc) == "Top Level")
                    {
                        if (schedule.Definition.CanSortByField(id) == true)
                        {
                            var header = new ScheduleSortGroupField(id);
                            var definition = schedule.Definition;
                            definition.IsItemized = true;
                            definition.AddSortGroupField(header);
                        }
                    }

                    // Show totals for "Count", "Cut" and "Fill"
                    switch (schedule.Definition.GetField(id).GetSchedulableField().GetName(doc))
                    {
                        // With Totals on Count, the schedule sums that column, turning itemized
                        // rows that each count one element into a total count.
                        case "Count":
                            schedule.Definition.GetField(id).DisplayType = ScheduleFieldDisplayType.Totals;
                            break;
                        case "Cut":
                            schedule.Definition.GetField(id).DisplayType = ScheduleFieldDisplayType.Totals;
                            break;
                        case "Fill":
                            schedule.Definition.GetField(id).DisplayType = ScheduleFieldDisplayType.Totals;
                            break;

                    }

                }

            }
            // Method to Export schedules in CSV
            void exportCSV(ViewSchedule vs, String sName)
            {
                // Options are created fresh for each export; only the delimiter and the title flag
                // are changed, every other setting keeps its API default.
                ViewScheduleExportOptions options = new ViewScheduleExportOptions();
                // The pipe must match the Split('|') in readCSVNew; changing one without the other
                // would leave each row as a single value under the first header.
                options.FieldDelimiter = "|"; // pipe delimited
                options.Title = false; // do not include a title line
                // Writes a file named sName into exportTempPath. The schedule must still exist
                // when this runs, which is why every export happens before the deletions near the
                // end of Execute.
                vs.Export(exportTempPath, sName, options); // export to file
            }

            // Reads one exported file back into memory: the first line becomes the list of keys,
            // the second is discarded, and each later line becomes a dictionary from header to
            // value. Example: header Level|Area followed by the line L1|12 gives one row with
            // Level mapped to L1 and Area to 12; a line holding just L2 gives Level mapped to L2
            // and Area to an empty string.
            List<Dictionary<string, string>> readCSVNew(string filename)
            {
                // Log the contents of the level file for diagnostics
                if(filename == "level.csv")
                {
                    // Only level.csv triggers the Logger.CustomLog calls, all under the Encoding
                    // tag; the other files are read without them.
                    Logger.CustomLog("Encoding", filename);
                }
                // Combining the shared folder with the bare file name means the caller must pass
                // exactly the name given to exportCSV, such as level.csv.
                string path = Path.Combine(exportTempPath, filename); // path to CSV
                List<Dictionary<string, string>> csvData = new List<Dictionary<string, string>>();

                // StreamReader with no encoding argument decodes as UTF-8 unless a byte order mark
                // says otherwise; the using block closes the file even when the exception below is
                // thrown.
                using (StreamReader reader = new StreamReader(path))
                {
                    // Read the header line and split by delimiter
                    string[] headers = reader.ReadLine()?.Split('|');
                    if (headers == null)
                    {
                        // ReadLine returns null only when the file has no lines at all, so an
                        // empty export ends the whole command here with this exception.
                        throw new InvalidOperationException("The CSV file is empty or invalid.");
                    }

                    // Skip the second line
                    reader.ReadLine();

                    // The second line was dropped above without being checked, so the first data
                    // row is expected on the third line; a file with only those two lines returns
                    // an empty list.
                    while (!reader.EndOfStream)
                    {
                        string line = reader.ReadLine();




                        // A blank line is not null, so it still becomes a row whose first header
                        // maps to an empty string and whose other headers default to empty.
                        if (line != null)
                        {
                            // A plain split at every pipe with no quoting interpreted, so a pipe
                            // inside a value would push each later value one column to the right.
                            string[] values = line.Split('|');
                            Dictionary<string, string> row = new Dictionary<string, string>();

                            // For level.csv, each row's raw values and the full header list are
                            // passed to Logger.CustomLog before the row is built.
                            if (filename == "level.csv")
                            {
                                string joinedValues = string.Join(", ", values);
                                Logger.CustomLog("Encoding", "Values: " + joinedValues);
                                string joinedHeaders = string.Join(", ", headers);
                                Logger.CustomLog("Encoding", "Headers: " + joinedHeaders);
                            }
                            // Ensure the row dictionary has entries for all headers
                            for (int i = 0; i < headers.Length; i++)
                            {
                                // Every header gets a value: missing trailing values become empty
                                // strings and values beyond the header count are dropped. Indexer
                                // assignment means a header that appears twice keeps the value of
                                // its later column instead of throwing.
                                row[headers[i]] = values.Length > i ? values[i] : string.Empty;
                                if (filename == "level.csv")
                                {
                                    // For level.csv these four calls run per column per row, so a
                                    // level schedule with 5 columns and 10 data rows produces 200
                                    // of them.
                                    Logger.CustomLog("Encoding", "Value Length: " + values.Length.ToString());
                                    Logger.CustomLog("Encoding", "Value Index: " + i.ToString());
                                    Logger.CustomLog("Encoding", "Value: " + row[headers[i]]);
                                    Logger.CustomLog("Encoding", "Dictionary Header: " + headers[i] + " Value: " + row[headers[i]]);
                                }
                            }

                            // Rows keep file order, which is the sort order set on the schedule
                            // before export.
                            csvData.Add(row);

                            if (filename == "level.csv")
                            {
                                // One summary line per row lists each key and value as Key: Value
                                // pairs joined by commas.
                                string rowContents = string.Join(", ", row.Select(kv => kv.Key + ": " + kv.Value));
                                Logger.CustomLog("Encoding", rowContents);
                            }
                        }
                    }
                }

                // Returns an empty list, not null, when the file has a header but no data rows.
                return csvData;
            }


            // Create an instance of Send
            Send send = new Send();

            // Look up the ids of the categories to schedule
            // get_Item returns null for a category the document lacks, and reading Id on it
            // throws, so every listed category must exist in the document.
            ElementId floors = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Floors).Id;
            ElementId walls = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls).Id;
            ElementId roofs = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Roofs).Id;
            ElementId columns = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Columns).Id;
            ElementId strColumns = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralColumns).Id;
            ElementId strFrames = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming).Id;
            // Areas is passed to the area schedule together with an area scheme; the other ids
            // each feed one CreateSchedule or CreateMaterialTakeoff call below.
            ElementId areas = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Areas).Id;

            // Collects the area scheme elements of the document; nothing is enumerated until the
            // Skip and First calls on the next line.
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfCategory(BuiltInCategory.OST_AreaSchemes);

            // Takes the second area scheme in the collector's order, skipping the first. First
            // throws InvalidOperationException when the document has fewer than two schemes,
            // ending the command before the transaction starts.
            ElementId areaScheme = collector.Skip(1).First().Id;

            // Levels, doors and the rest are looked up the same way as the ids above and need no
            // scheme.
            ElementId levels = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Levels).Id;
            ElementId doors = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors).Id;
            ElementId windows = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Windows).Id;
            ElementId ceilings = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Ceilings).Id;
            ElementId curtainWalls = doc.Settings.Categories.get_Item(BuiltInCategory.OST_CurtainWallPanels).Id;
            ElementId curtainWallsMull = doc.Settings.Categories.get_Item(BuiltInCategory.OST_CurtainWallMullions).Id;
            ElementId curtainWallsSys = doc.Settings.Categories.get_Item(BuiltInCategory.OST_CurtaSystem).Id;
            ElementId ductAcc = doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctAccessory).Id;
            ElementId ductFit = doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctFitting).Id;
            ElementId ductIns = doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctInsulations).Id;
            ElementId ductLin = doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctLinings).Id;
            ElementId ductPla = doc.Settings.Categories.get_Item(BuiltInCategory.OST_PlaceHolderDucts).Id;
            ElementId ductSys = doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctSystem).Id;
            ElementId ducts = doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves).Id;
            ElementId eleCir = doc.Settings.Categories.get_Item(BuiltInCategory.OST_ElectricalCircuit).Id;
            ElementId eleEqu = doc.Settings.Categories.get_Item(BuiltInCategory.OST_ElectricalEquipment).Id;
            ElementId eleFix = doc.Settings.Categories.get_Item(BuiltInCategory.OST_ElectricalFixtures).Id;
            ElementId fireAlrm = doc.Settings.Categories.get_Item(BuiltInCategory.OST_FireAlarmDevices).Id;
            ElementId fireProt = doc.Settings.Categories.get_Item(BuiltInCategory.OST_FireProtection).Id;
            ElementId furn = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Furniture).Id;
            ElementId furnSys = doc.Settings.Categories.get_Item(BuiltInCategory.OST_FurnitureSystems).Id;
            ElementId genericModels = doc.Settings.Categories.get_Item(BuiltInCategory.OST_GenericModel).Id;
            ElementId lighDev = doc.Settings.Categories.get_Item(BuiltInCategory.OST_LightingDevices).Id;
            ElementId lighFix = doc.Settings.Categories.get_Item(BuiltInCategory.OST_LightingFixtures).Id;
            ElementId mechContrl = doc.Settings.Categories.get_Item(BuiltInCategory.OST_MechanicalControlDevices).Id;
            ElementId mechEq = doc.Settings.Categories.get_Item(BuiltInCategory.OST_MechanicalEquipment).Id;
            ElementId mechEqSet = doc.Settings.Categories.get_Item(BuiltInCategory.OST_MechanicalEquipmentSet).Id;
            ElementId medEq = doc.Settings.Categories.get_Item(BuiltInCategory.OST_MedicalEquipment).Id;
            ElementId mepAnc = doc.Settings.Categories.get_Item(BuiltInCategory.OST_MEPAncillaryFraming).Id;
            ElementId fabCont = doc.Settings.Categories.get_Item(BuiltInCategory.OST_FabricationContainment).Id;
            ElementId fabDuct = doc.Settings.Categories.get_Item(BuiltInCategory.OST_FabricationDuctwork).Id;
            ElementId fabDuctStiff = doc.Settings.Categories.get_Item(BuiltInCategory.OST_FabricationDuctworkStiffeners).Id;
            ElementId fabHang = doc.Settings.Categories.get_Item(BuiltInCategory.OST_FabricationHangers).Id;
            ElementId fabPipe = doc.Settings.Categories.get_Item(BuiltInCategory.OST_FabricationPipework).Id;
            ElementId modGrp = doc.Settings.Categories.get_Item(BuiltInCategory.OST_IOSModelGroups).Id;
            ElementId pipAcc = doc.Settings.Categories.get_Item(BuiltInCategory.OST_PipeAccessory).Id;
            ElementId pipFit = doc.Settings.Categories.get_Item(BuiltInCategory.OST_PipeFitting).Id;
            ElementId pipIns = doc.Settings.Categories.get_Item(BuiltInCategory.OST_PipeInsulations).Id;
            ElementId pipPlac = doc.Settings.Categories.get_Item(BuiltInCategory.OST_PlaceHolderPipes).Id;
            ElementId pip = doc.Settings.Categories.get_Item(BuiltInCategory.OST_PipeCurves).Id;
            ElementId pipSys = doc.Settings.Categories.get_Item(BuiltInCategory.OST_PipingSystem).Id;
            ElementId plumEq = doc.Settings.Categories.get_Item(BuiltInCategory.OST_PlumbingEquipment).Id;

            // These two ids come from Category.GetCategory instead of the Categories collection
            // used for the others; both lookups take the document and a built-in category.
            ElementId plumFix = Category.GetCategory(doc, BuiltInCategory.OST_PlumbingFixtures).Id;
            ElementId stairRai = Category.GetCategory(doc, BuiltInCategory.OST_StairsRailing).Id;

            ElementId road = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Roads).Id;
            ElementId site = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Site).Id;
            ElementId sprk = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Sprinklers).Id;
            ElementId stairs = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Stairs).Id;
            ElementId strFound = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFoundation).Id;
            ElementId strRebar = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Rebar).Id;
            ElementId strCoupl = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Coupler).Id;
            ElementId strStif = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralStiffener).Id;
            ElementId topography = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Topography).Id;
            // Toposolid is the last category looked up; its id feeds the sixty-first schedule.
            ElementId toposolids = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Toposolid).Id;

            // One transaction covers creating, exporting and deleting all schedules plus the
            // upload and dialogs in between, so the document stays in an open transaction while
            // Send.send runs and while the login form is shown.
            Transaction t = new Transaction(doc);
            // The string given to Start is the name Revit shows for this transaction in its undo
            // list.
            t.Start("Lab");

            // Create the schedules
            ViewSchedule vs = ViewSchedule.CreateMaterialTakeoff(doc, floors);
            string csvFloor = "floor.csv";
            // createFields must run before sortFields for each schedule, because sorting and
            // totals only find fields that have already been added.
            createFields(vs);
            sortFields(vs);
            // Each schedule gets its own ViewSchedule variable and file name string; the same
            // string is later used for export and read, and the JSON file name repeats it with a
            // .json extension.
            ViewSchedule vs2 = ViewSchedule.CreateMaterialTakeoff(doc, walls);
            string csvWall = "wall.csv";
            createFields(vs2);
            sortFields(vs2);
            ViewSchedule vs3 = ViewSchedule.CreateMaterialTakeoff(doc, roofs);
            string csvRoof = "roof.csv";
            createFields(vs3);
            sortFields(vs3);
            ViewSchedule vs4 = ViewSchedule.CreateMaterialTakeoff(doc, columns);
            string csvColumn = "column.csv";
            createFields(vs4);
            sortFields(vs4);
            ViewSchedule vs5 = ViewSchedule.CreateMaterialTakeoff(doc, strColumns);
            string csvStrColumn = "strcolumn.csv";
            createFields(vs5);
            sortFields(vs5);
            ViewSchedule vs6 = ViewSchedule.CreateMaterialTakeoff(doc, strFrames);
            string csvStrFraming = "strframing.csv";
            createFields(vs6);
            sortFields(vs6);

            // The area schedule is built for the scheme picked above and takes the takeoff field
            // list, whose Area, Area Type, Name and Level cases give its columns, but it is sorted
            // by sortFieldsArea.
            ViewSchedule vs7 = ViewSchedule.CreateSchedule(doc, areas, areaScheme);
            string csvArea = "area.csv";
            createFields(vs7);
            sortFieldsArea(vs7);

            // The level schedule also uses createFields, whose list includes Name, Elevation,
            // Elevation Base, Structural and Building Story; it is then sorted by Elevation only.
            ViewSchedule vs8 = ViewSchedule.CreateSchedule(doc, levels);
            string csvLevel = "level.csv";
            createFields(vs8);
            sortFieldsLevel(vs8);

            // From doors onward each category uses the createFieldsSchedule list and
            // sortFieldsSchedule, the pair whose list has no Material cases.
            ViewSchedule vs9 = ViewSchedule.CreateSchedule(doc, doors);
            string csvDoor = "door.csv";
            createFieldsSchedule(vs9);
            sortFieldsSchedule(vs9);

            ViewSchedule vs10 = ViewSchedule.CreateSchedule(doc, windows);
            string csvWindow = "window.csv";
            createFieldsSchedule(vs10);
            sortFieldsSchedule(vs10);

            ViewSchedule vs11 = ViewSchedule.CreateSchedule(doc, ceilings);
            string csvCeiling = "ceiling.csv";
            createFieldsSchedule(vs11);
            sortFieldsSchedule(vs11);

            ViewSchedule vs12 = ViewSchedule.CreateSchedule(doc, curtainWalls);
            string csvcurtainWallPanel = "curtainWallPanel.csv";
            createFieldsSchedule(vs12);
            sortFieldsSchedule(vs12);

            ViewSchedule vs13 = ViewSchedule.CreateSchedule(doc, curtainWallsMull);
            string csvcurtainWallMullion = "curtainWallMullionPanel.csv";
            createFieldsSchedule(vs13);
            sortFieldsSchedule(vs13);

            ViewSchedule vs14 = ViewSchedule.CreateSchedule(doc, curtainWallsSys);
            string csvcurtainSystemPanel = "curtainSystemPanel.csv";
            createFieldsSchedule(vs14);
            sortFieldsSchedule(vs14);

            ViewSchedule vs15 = ViewSchedule.CreateSchedule(doc, ductAcc);
            string csvductAccessory = "ductAccessory.csv";
            createFieldsSchedule(vs15);
            sortFieldsSchedule(vs15);

            ViewSchedule vs16 = ViewSchedule.CreateSchedule(doc, ductFit);
            string csvductFitting = "ductFitting.csv";
            createFieldsSchedule(vs16);
            sortFieldsSchedule(vs16);

            ViewSchedule vs17 = ViewSchedule.CreateSchedule(doc, ductIns);
            string csvductInsulation = "ductInsulation.csv";
            createFieldsSchedule(vs17);
            sortFieldsSchedule(vs17);

            ViewSchedule vs18 = ViewSchedule.CreateSchedule(doc, ductLin);
            string csvductLining = "ductLining.csv";
            createFieldsSchedule(vs18);
            sortFieldsSchedule(vs18);

            ViewSchedule vs19 = ViewSchedule.CreateSchedule(doc, ductPla);
            string csvductPlaceholder = "ductPlaceholder.csv";
            createFieldsSchedule(vs19);
            sortFieldsSchedule(vs19);

            ViewSchedule vs20 = ViewSchedule.CreateSchedule(doc, ductSys);
            string csvductSystem = "ductSystem.csv";
            createFieldsSchedule(vs20);
            sortFieldsSchedule(vs20);

            ViewSchedule vs21 = ViewSchedule.CreateSchedule(doc, ducts);
            string csvductCurves = "duct.csv";
            createFieldsSchedule(vs21);
            sortFieldsSchedule(vs21);

            ViewSchedule vs22 = ViewSchedule.CreateSchedule(doc, eleCir);
            string csvelectricalCircuit = "electricalCircuit.csv";
            createFieldsSchedule(vs22);
            sortFieldsSchedule(vs22);

            ViewSchedule vs23 = ViewSchedule.CreateSchedule(doc, eleEqu);
            string csvelectricalEquipment = "electricalEquipment.csv";
            createFieldsSchedule(vs23);
            sortFieldsSchedule(vs23);

            ViewSchedule vs24 = ViewSchedule.CreateSchedule(doc, eleFix);
            string csvelectricalFixture = "electricalFixture.csv";
            createFieldsSchedule(vs24);
            sortFieldsSchedule(vs24);

            ViewSchedule vs25 = ViewSchedule.CreateSchedule(doc, fireAlrm);
            string csvfireAlarmDevice = "fireAlarmDevice.csv";
            createFieldsSchedule(vs25);
            sortFieldsSchedule(vs25);

            ViewSchedule vs26 = ViewSchedule.CreateSchedule(doc, fireProt);
            string csvfireProtection = "fireProtection.csv";
            createFieldsSchedule(vs26);
            sortFieldsSchedule(vs26);

            ViewSchedule vs27 = ViewSchedule.CreateSchedule(doc, furn);
            string csvfurniture = "furniture.csv";
            createFieldsSchedule(vs27);
            sortFieldsSchedule(vs27);

            ViewSchedule vs28 = ViewSchedule.CreateSchedule(doc, furnSys);
            string csvfurnitureSystem = "furnitureSystem.csv";
            createFieldsSchedule(vs28);
            sortFieldsSchedule(vs28);

            ViewSchedule vs29 = ViewSchedule.CreateSchedule(doc, genericModels);
            string csvgenericModel = "genericModel.csv";
            createFieldsSchedule(vs29);
            sortFieldsSchedule(vs29);

            ViewSchedule vs30 = ViewSchedule.CreateSchedule(doc, lighDev);
            string csvlightingDevice = "lightingDevice.csv";
            createFieldsSchedule(vs30);
            sortFieldsSchedule(vs30);

            ViewSchedule vs31 = ViewSchedule.CreateSchedule(doc, lighFix);
            string csvlightingFixture = "lightingFixture.csv";
            createFieldsSchedule(vs31);
            sortFieldsSchedule(vs31);

            ViewSchedule vs32 = ViewSchedule.CreateSchedule(doc, mechContrl);
            string csvmechanicalControlDevice = "mechanicalControlDevice.csv";
            createFieldsSchedule(vs32);
            sortFieldsSchedule(vs32);

            ViewSchedule vs33 = ViewSchedule.CreateSchedule(doc, mechEq);
            string csvmechanicalEquipmentDevice = "mechanicalEquipmentDevice.csv";
            createFieldsSchedule(vs33);
            sortFieldsSchedule(vs33);

            ViewSchedule vs34 = ViewSchedule.CreateSchedule(doc, mechEqSet);
            string csvmechanicalEquipmentSetDevice = "mechanicalEquipmentSetDevice.csv";
            createFieldsSchedule(vs34);
            sortFieldsSchedule(vs34);

            ViewSchedule vs35 = ViewSchedule.CreateSchedule(doc, medEq);
            string csvmedicalEquipmentDevice = "medicalEquipmentDevice.csv";
            createFieldsSchedule(vs35);
            sortFieldsSchedule(vs35);

            ViewSchedule vs36 = ViewSchedule.CreateSchedule(doc, mepAnc);
            string csvMEPAncillaryFraming = "MEPAncillaryFraming.csv";
            createFieldsSchedule(vs36);
            sortFieldsSchedule(vs36);

            ViewSchedule vs37 = ViewSchedule.CreateSchedule(doc, fabCont);
            string csvfabricationContainment = "fabricationContainment.csv";
            createFieldsSchedule(vs37);
            sortFieldsSchedule(vs37);

            ViewSchedule vs38 = ViewSchedule.CreateSchedule(doc, fabDuct);
            string csvfabricationDuctwork = "fabricationDuctwork.csv";
            createFieldsSchedule(vs38);
            sortFieldsSchedule(vs38);

            ViewSchedule vs39 = ViewSchedule.CreateSchedule(doc, fabDuctStiff);
            string csvfabricationDuctworkStiffener = "fabricationDuctworkStiffener.csv";
            createFieldsSchedule(vs39);
            sortFieldsSchedule(vs39);

            ViewSchedule vs40 = ViewSchedule.CreateSchedule(doc, fabHang);
            string csvfabricationHanger = "fabricationHanger.csv";
            createFieldsSchedule(vs40);
            sortFieldsSchedule(vs40);

            ViewSchedule vs41 = ViewSchedule.CreateSchedule(doc, fabPipe);
            string csvfabricationPipework = "fabricationPipework.csv";
            createFieldsSchedule(vs41);
            sortFieldsSchedule(vs41);

            ViewSchedule vs42 = ViewSchedule.CreateSchedule(doc, modGrp);
            string csvmodelGroups = "modelGroups.csv";
            createFieldsSchedule(vs42);
            sortFieldsSchedule(vs42);

            ViewSchedule vs43 = ViewSchedule.CreateSchedule(doc, pipAcc);
            string csvpipeAccessory = "pipeAccessory.csv";
            createFieldsSchedule(vs43);
            sortFieldsSchedule(vs43);

            ViewSchedule vs44 = ViewSchedule.CreateSchedule(doc, pipFit);
            string csvpipeFitting = "pipeFitting.csv";
            createFieldsSchedule(vs44);
            sortFieldsSchedule(vs44);

            ViewSchedule vs45 = ViewSchedule.CreateSchedule(doc, pipIns);
            string csvpipeInsulation = "pipeInsulation.csv";
            createFieldsSchedule(vs45);
            sortFieldsSchedule(vs45);

            ViewSchedule vs46 = ViewSchedule.CreateSchedule(doc, pipPlac);
            string csvpipePlaceholder = "pipePlaceholder.csv";
            createFieldsSchedule(vs46);
            sortFieldsSchedule(vs46);

            ViewSchedule vs47 = ViewSchedule.CreateSchedule(doc, pip);
            string csvpipe = "pipe.csv";
            createFieldsSchedule(vs47);
            sortFieldsSchedule(vs47);

            ViewSchedule vs48 = ViewSchedule.CreateSchedule(doc, pipSys);
            string csvpipingSystem = "pipingSystem.csv";
            createFieldsSchedule(vs48);
            sortFieldsSchedule(vs48);

            ViewSchedule vs49 = ViewSchedule.CreateSchedule(doc, plumEq);
            string csvplumbingEquipment = "plumbingEquipment.csv";
            createFieldsSchedule(vs49);
            sortFieldsSchedule(vs49);

            ViewSchedule vs50 = ViewSchedule.CreateSchedule(doc, plumFix);
            string csvplumbingFixture = "plumbingFixture.csv";
            createFieldsSchedule(vs50);
            sortFieldsSchedule(vs50);

            ViewSchedule vs51 = ViewSchedule.CreateSchedule(doc, stairRai);
            string csvrailing = "railing.csv";
            createFieldsSchedule(vs51);
            sortFieldsSchedule(vs51);

            ViewSchedule vs52 = ViewSchedule.CreateSchedule(doc, road);
            string csvroad = "road.csv";
            createFieldsSchedule(vs52);
            sortFieldsSchedule(vs52);

            ViewSchedule vs53 = ViewSchedule.CreateSchedule(doc, site);
            string csvsite = "site.csv";
            createFieldsSchedule(vs53);
            sortFieldsSchedule(vs53);

            ViewSchedule vs54 = ViewSchedule.CreateSchedule(doc, sprk);
            string csvsprinkler = "sprinkler.csv";
            createFieldsSchedule(vs54);
            sortFieldsSchedule(vs54);

            ViewSchedule vs55 = ViewSchedule.CreateSchedule(doc, stairs);
            string csvstair = "stair.csv";
            createFieldsSchedule(vs55);
            sortFieldsSchedule(vs55);

            // Structural foundations are created as a material takeoff, unlike their neighbours,
            // yet filled by createFieldsSchedule, whose list has no Material cases, so no material
            // columns are added by name.
            ViewSchedule vs56 = ViewSchedule.CreateMaterialTakeoff(doc, strFound);
            string csvsFoundation = "sFoundation.csv";
            createFieldsSchedule(vs56);
            sortFieldsSchedule(vs56);

            ViewSchedule vs57 = ViewSchedule.CreateSchedule(doc, strRebar);
            string csvrebar = "rebar.csv";
            createFieldsSchedule(vs57);
            sortFieldsSchedule(vs57);

            ViewSchedule vs58 = ViewSchedule.CreateSchedule(doc, strCoupl);
            string csvcoupler = "coupler.csv";
            createFieldsSchedule(vs58);
            sortFieldsSchedule(vs58);

            ViewSchedule vs59 = ViewSchedule.CreateSchedule(doc, strStif);
            string csvsStiffener = "sStiffener.csv";
            createFieldsSchedule(vs59);
            sortFieldsSchedule(vs59);

            ViewSchedule vs60 = ViewSchedule.CreateSchedule(doc, topography);
            string csvtopography = "topography.csv";
            createFieldsSchedule(vs60);
            sortFieldsSchedule(vs60);

            // Last of the sixty-one schedules; each schedule created here also has to appear in
            // the export, read, serialize, write and delete lists below, or that step will leave
            // it out.
            ViewSchedule vs61 = ViewSchedule.CreateSchedule(doc, toposolids);
            string csvtoposolid = "toposolid.csv";
            createFieldsSchedule(vs61);
            sortFieldsSchedule(vs61);

            // Export the schedules to CSV

            exportCSV(vs, csvFloor);
            // Every export happens after all schedules are set up and before any file is read, so
            // one failed export stops the command before reading starts.
            exportCSV(vs2, csvWall);
            exportCSV(vs3, csvRoof);
            exportCSV(vs4, csvColumn);
            exportCSV(vs5, csvStrColumn);
            exportCSV(vs6, csvStrFraming);
            exportCSV(vs7, csvArea);
            // The level export is the one file that readCSVNew reports on in detail.
            exportCSV(vs8, csvLevel);
            exportCSV(vs9, csvDoor);
            exportCSV(vs10, csvWindow);
            exportCSV(vs11, csvCeiling);
            exportCSV(vs12, csvcurtainWallPanel);
            exportCSV(vs13, csvcurtainWallMullion);
            exportCSV(vs14, csvcurtainSystemPanel);
            exportCSV(vs15, csvductAccessory);
            exportCSV(vs16, csvductFitting);
            exportCSV(vs17, csvductInsulation);
            exportCSV(vs18, csvductLining);
            exportCSV(vs19, csvductPlaceholder);
            exportCSV(vs20, csvductSystem);
            exportCSV(vs21, csvductCurves);
            exportCSV(vs22, csvelectricalCircuit);
            exportCSV(vs23, csvelectricalEquipment);
            exportCSV(vs24, csvelectricalFixture);
            exportCSV(vs25, csvfireAlarmDevice);
            exportCSV(vs26, csvfireProtection);
            exportCSV(vs27, csvfurniture);
            exportCSV(vs28, csvfurnitureSystem);
            exportCSV(vs29, csvgenericModel);
            exportCSV(vs30, csvlightingDevice);
            exportCSV(vs31, csvlightingFixture);
            exportCSV(vs32, csvmechanicalControlDevice);
            exportCSV(vs33, csvmechanicalEquipmentDevice);
            exportCSV(vs34, csvmechanicalEquipmentSetDevice);
            exportCSV(vs35, csvmedicalEquipmentDevice);
            exportCSV(vs36, csvMEPAncillaryFraming);
            exportCSV(vs37, csvfabricationContainment);
            exportCSV(vs38, csvfabricationDuctwork);
            exportCSV(vs39, csvfabricationDuctworkStiffener);
            exportCSV(vs40, csvfabricationHanger);
            exportCSV(vs41, csvfabricationPipework);
            exportCSV(vs42, csvmodelGroups);
            exportCSV(vs43, csvpipeAccessory);
            exportCSV(vs44, csvpipeFitting);
            exportCSV(vs45, csvpipeInsulation);
            exportCSV(vs46, csvpipePlaceholder);
            exportCSV(vs47, csvpipe);
            exportCSV(vs48, csvpipingSystem);
            exportCSV(vs49, csvplumbingEquipment);
            exportCSV(vs50, csvplumbingFixture);
            exportCSV(vs51, csvrailing);
            exportCSV(vs52, csvroad);
            exportCSV(vs53, csvsite);
            exportCSV(vs54, csvsprinkler);
            exportCSV(vs55, csvstair);
            exportCSV(vs56, csvsFoundation);
            exportCSV(vs57, csvrebar);
            exportCSV(vs58, csvcoupler);
            exportCSV(vs59, csvsStiffener);
            exportCSV(vs60, csvtopography);
            // From here on every exported file exists on disk, which the reads below rely on; the
            // schedules themselves are now needed only for deletion.
            exportCSV(vs61, csvtoposolid);



            // !!! Read the CSV !!!
            List<Dictionary<string, string>> csvFloorData = readCSVNew(csvFloor);
            // Each read opens the file just written under the same name; the variable passed here
            // must hold exactly the string given to exportCSV.
            List<Dictionary<string, string>> csvWallData = readCSVNew(csvWall);
            List<Dictionary<string, string>> csvRoofData = readCSVNew(csvRoof);
            List<Dictionary<string, string>> csvColumnData = readCSVNew(csvColumn);
            List<Dictionary<string, string>> csvStructColumnData = readCSVNew(csvStrColumn);
            List<Dictionary<string, string>> csvStructFramingData = readCSVNew(csvStrFraming);
            List<Dictionary<string, string>> csvAreaData = readCSVNew(csvArea);
            // Reading level.csv is what triggers the Logger.CustomLog calls inside readCSVNew.
            List<Dictionary<string, string>> csvLevelData = readCSVNew(csvLevel);
            List<Dictionary<string, string>> csvDoorData = readCSVNew(csvDoor);
            List<Dictionary<string, string>> csvWindowData = readCSVNew(csvWindow);
            List<Dictionary<string, string>> csvCeilingData = readCSVNew(csvCeiling);
            List<Dictionary<string, string>> csvCurtainWallsData = readCSVNew(csvcurtainWallPanel);
            List<Dictionary<string, string>> csvCurtainWallMullionsData = readCSVNew(csvcurtainWallMullion);
            List<Dictionary<string, string>> csvCurtainWallSystemData = readCSVNew(csvcurtainSystemPanel);
            List<Dictionary<string, string>> csvDuctAccessoryData = readCSVNew(csvductAccessory);
            List<Dictionary<string, string>> csvDuctFittingData = readCSVNew(csvductFitting);
            List<Dictionary<string, string>> csvDuctInsulationData = readCSVNew(csvductInsulation);
            List<Dictionary<string, string>> csvDuctLiningData = readCSVNew(csvductLining);
            List<Dictionary<string, string>> csvDuctPlaceholderData = readCSVNew(csvductPlaceholder);
            List<Dictionary<string, string>> csvDuctSystemData = readCSVNew(csvductSystem);
            List<Dictionary<string, string>> csvDuctCurvesData = readCSVNew(csvductCurves);
            List<Dictionary<string, string>> csvCircuitsData = readCSVNew(csvelectricalCircuit);
            List<Dictionary<string, string>> csvEquipmentsData = readCSVNew(csvelectricalEquipment);
            List<Dictionary<string, string>> csvFixturesData = readCSVNew(csvelectricalFixture);
            List<Dictionary<string, string>> csvAlarmData = readCSVNew(csvfireAlarmDevice);
            List<Dictionary<string, string>> csvProtectionData = readCSVNew(csvfireProtection);
            List<Dictionary<string, string>> csvFurnitureData = readCSVNew(csvfurniture);
            List<Dictionary<string, string>> csvSystemsData = readCSVNew(csvfurnitureSystem);
            List<Dictionary<string, string>> csvModelData = readCSVNew(csvgenericModel);
            List<Dictionary<string, string>> csvDevicesData = readCSVNew(csvlightingDevice);
            List<Dictionary<string, string>> csvLightingsData = readCSVNew(csvlightingFixture);
            List<Dictionary<string, string>> csvControlsData = readCSVNew(csvmechanicalControlDevice);
            List<Dictionary<string, string>> csvMechanicalsData = readCSVNew(csvmechanicalEquipmentDevice);
            List<Dictionary<string, string>> csvMechanicalSetsData = readCSVNew(csvmechanicalEquipmentSetDevice);
            List<Dictionary<string, string>> csvMedicalEquipData = readCSVNew(csvmedicalEquipmentDevice);
            List<Dictionary<string, string>> csvMEPData = readCSVNew(csvMEPAncillaryFraming);
            List<Dictionary<string, string>> csvContainmentData = readCSVNew(csvfabricationContainment);
            List<Dictionary<string, string>> csvFabDuctworkData = readCSVNew(csvfabricationDuctwork);
            List<Dictionary<string, string>> csvDuctworkStiffenersData = readCSVNew(csvfabricationDuctworkStiffener);
            List<Dictionary<string, string>> csvHangersData = readCSVNew(csvfabricationHanger);
            List<Dictionary<string, string>> csvPipeworkData = readCSVNew(csvfabricationPipework);
            List<Dictionary<string, string>> csvModelGroupsData = readCSVNew(csvmodelGroups);
            List<Dictionary<string, string>> csvPipeAccData = readCSVNew(csvpipeAccessory);
            List<Dictionary<string, string>> csvPipeFitData = readCSVNew(csvpipeFitting);
            List<Dictionary<string, string>> csvPipeInsData = readCSVNew(csvpipeInsulation);
            List<Dictionary<string, string>> csvPipePlaceData = readCSVNew(csvpipePlaceholder);
            List<Dictionary<string, string>> csvPipesData = readCSVNew(csvpipe);
            List<Dictionary<string, string>> csvPipingSystemData = readCSVNew(csvpipingSystem);
            List<Dictionary<string, string>> csvPlumbingEquipData = readCSVNew(csvplumbingEquipment);
            List<Dictionary<string, string>> csvPlumbingFixData = readCSVNew(csvplumbingFixture);
            List<Dictionary<string, string>> csvRailingData = readCSVNew(csvrailing);
            List<Dictionary<string, string>> csvRoadData = readCSVNew(csvroad);
            List<Dictionary<string, string>> csvSiteData = readCSVNew(csvsite);
            List<Dictionary<string, string>> csvSprinklerData = readCSVNew(csvsprinkler);
            List<Dictionary<string, string>> csvStairData = readCSVNew(csvstair);
            List<Dictionary<string, string>> csvSFoundationsData = readCSVNew(csvsFoundation);
            List<Dictionary<string, string>> csvRebarsData = readCSVNew(csvrebar);
            List<Dictionary<string, string>> csvCouplersData = readCSVNew(csvcoupler);
            List<Dictionary<string, string>> csvSStiffenersData = readCSVNew(csvsStiffener);
            List<Dictionary<string, string>> csvTopographiesData = readCSVNew(csvtopography);
            // All sixty-one lists are held in memory together until serialization.
            List<Dictionary<string, string>> csvToposolidsData = readCSVNew(csvtoposolid);

            // Indented formatting applies to every JSON string below, both to the files written to
            // disk and to the strings handed to Send.send.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented
            };

            // Serialize data
            string floorJson = JsonConvert.SerializeObject(csvFloorData, settings);
            // Each list becomes a JSON array of objects whose property names are the CSV headers
            // and whose values are all strings, since readCSVNew never converts them.
            string wallJson = JsonConvert.SerializeObject(csvWallData, settings);
            string roofJson = JsonConvert.SerializeObject(csvRoofData, settings);
            string columnJson = JsonConvert.SerializeObject(csvColumnData, settings);
            string strColumnJson = JsonConvert.SerializeObject(csvStructColumnData, settings);
            string strFramingJson = JsonConvert.SerializeObject(csvStructFramingData, settings);
            string areaJson = JsonConvert.SerializeObject(csvAreaData, settings);
            string levelJson = JsonConvert.SerializeObject(csvLevelData, settings);
            string doorJson = JsonConvert.SerializeObject(csvDoorData, settings);
            string windowJson = JsonConvert.SerializeObject(csvWindowData, settings);
            string ceilingJson = JsonConvert.SerializeObject(csvCeilingData, settings);
            string curtainwallJson = JsonConvert.SerializeObject(csvCurtainWallsData, settings);
            string curtainwallMullionJson = JsonConvert.SerializeObject(csvCurtainWallMullionsData, settings);
            string curtainwallSystemJson = JsonConvert.SerializeObject(csvCurtainWallSystemData, settings);
            string ductAccJson = JsonConvert.SerializeObject(csvDuctAccessoryData, settings);
            string ductFitJson = JsonConvert.SerializeObject(csvDuctFittingData, settings);
            string ductInsJson = JsonConvert.SerializeObject(csvDuctInsulationData, settings);
            string ductLinJson = JsonConvert.SerializeObject(csvDuctLiningData, settings);
            string ductPlaJson = JsonConvert.SerializeObject(csvDuctPlaceholderData, settings);
            string ductSysJson = JsonConvert.SerializeObject(csvDuctSystemData, settings);
            string ductCurJson = JsonConvert.SerializeObject(csvDuctCurvesData, settings);
            string eleCirJson = JsonConvert.SerializeObject(csvCircuitsData, settings);
            string eleEqJson = JsonConvert.SerializeObject(csvEquipmentsData, settings);
            string eleFixJson = JsonConvert.SerializeObject(csvFixturesData, settings);
            string fireAlrmJson = JsonConvert.SerializeObject(csvAlarmData, settings);
            string fireProtJson = JsonConvert.SerializeObject(csvProtectionData, settings);
            string furnJson = JsonConvert.SerializeObject(csvFurnitureData, settings);
            string furnSysJson = JsonConvert.SerializeObject(csvSystemsData, settings);
            string genericModelJson = JsonConvert.SerializeObject(csvModelData, settings);
            string lighDevJson = JsonConvert.SerializeObject(csvDevicesData, settings);
            string lighFixJson = JsonConvert.SerializeObject(csvLightingsData, settings);
            string mechContrlJson = JsonConvert.SerializeObject(csvControlsData, settings);
            string mechEqJson = JsonConvert.SerializeObject(csvMechanicalsData, settings);
            string mechEqSetJson = JsonConvert.SerializeObject(csvMechanicalSetsData, settings);
            string medEqJson = JsonConvert.SerializeObject(csvMedicalEquipData, settings);
            string mepAncJson = JsonConvert.SerializeObject(csvMEPData, settings);
            string fabContJson = JsonConvert.SerializeObject(csvContainmentData, settings);
            string fabDuctJson = JsonConvert.SerializeObject(csvFabDuctworkData, settings);
            string fabDuctStifJson = JsonConvert.SerializeObject(csvDuctworkStiffenersData, settings);
            string fabHangJson = JsonConvert.SerializeObject(csvHangersData, settings);
            string fabPipJson = JsonConvert.SerializeObject(csvPipeworkData, settings);
            string modGrpJson = JsonConvert.SerializeObject(csvModelGroupsData, settings);
            string pipAccJson = JsonConvert.SerializeObject(csvPipeAccData, settings);
            string pipFitJson = JsonConvert.SerializeObject(csvPipeFitData, settings);
            string pipInsJson = JsonConvert.SerializeObject(csvPipeInsData, settings);
            string pipPlaceJson = JsonConvert.SerializeObject(csvPipePlaceData, settings);
            string pipJson = JsonConvert.SerializeObject(csvPipesData, settings);
            string pipSysJson = JsonConvert.SerializeObject(csvPipingSystemData, settings);
            string plumEqJson = JsonConvert.SerializeObject(csvPlumbingEquipData, settings);
            string plumFixJson = JsonConvert.SerializeObject(csvPlumbingFixData, settings);
            string stairRaiJson = JsonConvert.SerializeObject(csvRailingData, settings);
            string roadJson = JsonConvert.SerializeObject(csvRoadData, settings);
            string siteJson = JsonConvert.SerializeObject(csvSiteData, settings);
            string sprkJson = JsonConvert.SerializeObject(csvSprinklerData, settings);
            string stairJson = JsonConvert.SerializeObject(csvStairData, settings);
            string strFoundJson = JsonConvert.SerializeObject(csvSFoundationsData, settings);
            string strRebJson = JsonConvert.SerializeObject(csvRebarsData, settings);
            string strCoupJson = JsonConvert.SerializeObject(csvCouplersData, settings);
            string strStifJson = JsonConvert.SerializeObject(csvSStiffenersData, settings);
            string topographyJson = JsonConvert.SerializeObject(csvTopographiesData, settings);
            // The JSON strings are kept in variables because the same text is both written to disk
            // and passed to Send.send.
            string toposolidJson = JsonConvert.SerializeObject(csvToposolidsData, settings);

            // Define the directory path
            string jsonsPath = "C:\\ProgramData\\Cyvivia\\session\\jsons";

            // Ensure directory exists
            if (!Directory.Exists(jsonsPath))
            {
                // Created only when missing; File.WriteAllText below replaces any file of the same
                // name from an earlier run.
                Directory.CreateDirectory(jsonsPath);
            }

            // Write JSON datas in file path
            File.WriteAllText(Path.Combine(jsonsPath, "floor.json"), floorJson);
            // Each JSON file name repeats its CSV name with a .json extension, for example
            // wall.csv becomes wall.json.
            File.WriteAllText(Path.Combine(jsonsPath, "wall.json"), wallJson);
            File.WriteAllText(Path.Combine(jsonsPath, "roof.json"), roofJson);
            File.WriteAllText(Path.Combine(jsonsPath, "column.json"), columnJson);
            File.WriteAllText(Path.Combine(jsonsPath, "strcolumn.json"), strColumnJson);
            File.WriteAllText(Path.Combine(jsonsPath, "strframing.json"), strFramingJson);
            File.WriteAllText(Path.Combine(jsonsPath, "area.json"), areaJson);
            File.WriteAllText(Path.Combine(jsonsPath, "level.json"), levelJson);
            File.WriteAllText(Path.Combine(jsonsPath, "door.json"), doorJson);
            File.WriteAllText(Path.Combine(jsonsPath, "window.json"), windowJson);
            File.WriteAllText(Path.Combine(jsonsPath, "ceiling.json"), ceilingJson);
            File.WriteAllText(Path.Combine(jsonsPath, "curtainWallPanel.json"), curtainwallJson);
            // The mullion data goes to curtainWallMullionPanel.json, matching its CSV name rather
            // than its variable name.
            File.WriteAllText(Path.Combine(jsonsPath, "curtainWallMullionPanel.json"), curtainwallMullionJson);
            File.WriteAllText(Path.Combine(jsonsPath, "curtainSystemPanel.json"), curtainwallSystemJson);
            File.WriteAllText(Path.Combine(jsonsPath, "ductAccessory.json"), ductAccJson);
            File.WriteAllText(Path.Combine(jsonsPath, "ductFitting.json"), ductFitJson);
            File.WriteAllText(Path.Combine(jsonsPath, "ductInsulation.json"), ductInsJson);
            File.WriteAllText(Path.Combine(jsonsPath, "ductLining.json"), ductLinJson);
            File.WriteAllText(Path.Combine(jsonsPath, "ductPlaceholder.json"), ductPlaJson);
            File.WriteAllText(Path.Combine(jsonsPath, "ductSystem.json"), ductSysJson);
            File.WriteAllText(Path.Combine(jsonsPath, "duct.json"), ductCurJson);
            File.WriteAllText(Path.Combine(jsonsPath, "electricalCircuit.json"), eleCirJson);
            File.WriteAllText(Path.Combine(jsonsPath, "electricalEquipment.json"), eleEqJson);
            File.WriteAllText(Path.Combine(jsonsPath, "electricalFixture.json"), eleFixJson);
            File.WriteAllText(Path.Combine(jsonsPath, "fireAlarmDevice.json"), fireAlrmJson);
            File.WriteAllText(Path.Combine(jsonsPath, "fireProtection.json"), fireProtJson);
            File.WriteAllText(Path.Combine(jsonsPath, "furniture.json"), furnJson);
            File.WriteAllText(Path.Combine(jsonsPath, "furnitureSystem.json"), furnSysJson);
            File.WriteAllText(Path.Combine(jsonsPath, "genericModel.json"), genericModelJson);
            File.WriteAllText(Path.Combine(jsonsPath, "lightingDevice.json"), lighDevJson);
            File.WriteAllText(Path.Combine(jsonsPath, "lightingFixture.json"), lighFixJson);
            File.WriteAllText(Path.Combine(jsonsPath, "mechanicalControlDevice.json"), mechContrlJson);
            File.WriteAllText(Path.Combine(jsonsPath, "mechanicalEquipmentDevice.json"), mechEqJson);
            File.WriteAllText(Path.Combine(jsonsPath, "mechanicalEquipmentSetDevice.json"), mechEqSetJson);
            File.WriteAllText(Path.Combine(jsonsPath, "medicalEquipmentDevice.json"), medEqJson);
            File.WriteAllText(Path.Combine(jsonsPath, "MEPAncillaryFraming.json"), mepAncJson);
            File.WriteAllText(Path.Combine(jsonsPath, "fabricationContainment.json"), fabContJson);
            File.WriteAllText(Path.Combine(jsonsPath, "fabricationDuctwork.json"), fabDuctJson);
            File.WriteAllText(Path.Combine(jsonsPath, "fabricationDuctworkStiffener.json"), fabDuctStifJson);
            File.WriteAllText(Path.Combine(jsonsPath, "fabricationHanger.json"), fabHangJson);
            File.WriteAllText(Path.Combine(jsonsPath, "fabricationPipework.json"), fabPipJson);
            File.WriteAllText(Path.Combine(jsonsPath, "modelGroups.json"), modGrpJson);
            File.WriteAllText(Path.Combine(jsonsPath, "pipeAccessory.json"), pipAccJson);
            File.WriteAllText(Path.Combine(jsonsPath, "pipeFitting.json"), pipFitJson);
            File.WriteAllText(Path.Combine(jsonsPath, "pipeInsulation.json"), pipInsJson);
            File.WriteAllText(Path.Combine(jsonsPath, "pipePlaceholder.json"), pipPlaceJson);
            File.WriteAllText(Path.Combine(jsonsPath, "pipe.json"), pipJson);
            File.WriteAllText(Path.Combine(jsonsPath, "pipingSystem.json"), pipSysJson);
            File.WriteAllText(Path.Combine(jsonsPath, "plumbingEquipment.json"), plumEqJson);
            File.WriteAllText(Path.Combine(jsonsPath, "plumbingFixture.json"), plumFixJson);
            File.WriteAllText(Path.Combine(jsonsPath, "railing.json"), stairRaiJson);
            File.WriteAllText(Path.Combine(jsonsPath, "road.json"), roadJson);
            File.WriteAllText(Path.Combine(jsonsPath, "site.json"), siteJson);
            File.WriteAllText(Path.Combine(jsonsPath, "sprinkler.json"), sprkJson);
            File.WriteAllText(Path.Combine(jsonsPath, "stair.json"), stairJson);
            File.WriteAllText(Path.Combine(jsonsPath, "sFoundation.json"), strFoundJson);
            File.WriteAllText(Path.Combine(jsonsPath, "rebar.json"), strRebJson);
            File.WriteAllText(Path.Combine(jsonsPath, "coupler.json"), strCoupJson);
            File.WriteAllText(Path.Combine(jsonsPath, "sStiffener.json"), strStifJson);
            File.WriteAllText(Path.Combine(jsonsPath, "topography.json"), topographyJson);
            // All JSON files are written before the token check, so they are on disk even when
            // nothing is uploaded.
            File.WriteAllText(Path.Combine(jsonsPath, "toposolid.json"), toposolidJson);


            // The id of the ProjectInformation element, turned into text, is what identifies the
            // project to Send.send; doc.Title supplies the name sent with it.
            string projectId = doc.ProjectInformation.Id.ToString();
            string projectName = doc.Title;

            // Remains null on the path without a token file, where it is never read.
            ProjectSendResponse sendResponse = null;

            // Created once for both branches; its ShowDialog is called either when no token file
            // exists or when the send reports failure.
            LoginForm login = new LoginForm();

            // Whether the token file exists decides if an upload is attempted at all.
            if (File.Exists(Global.fullTokenPath))
            {
                // Open the file to read from.
                StreamReader sr = new StreamReader(Global.fullTokenPath);
                // Only the first line of the file is taken as the token; an empty file makes
                // ReadLine return null, and that null is what gets sent.
                userToken = sr.ReadLine();
                sr.Close();

                // All sixty-one JSON strings go in a fixed positional order followed by projectId
                // and projectName; since every argument is a string, the order here must match
                // Send.send's parameter list, as the compiler would not catch a swap.
                sendResponse = send.send(userToken, floorJson, wallJson, roofJson, columnJson, strColumnJson, strFramingJson, areaJson, levelJson, doorJson, windowJson, ceilingJson,
                                curtainwallJson, curtainwallMullionJson, curtainwallSystemJson, ductAccJson, ductFitJson, ductInsJson, ductLinJson, ductPlaJson, ductSysJson, ductCurJson, eleCirJson, eleEqJson, eleFixJson, fireAlrmJson, fireProtJson, furnJson,
                                furnSysJson, genericModelJson, lighDevJson, lighFixJson, mechContrlJson, mechEqJson, mechEqSetJson, medEqJson, mepAncJson, fabContJson, fabDuctJson, fabDuctStifJson, fabHangJson, fabPipJson, modGrpJson, pipAccJson, pipFitJson,
                                pipInsJson, pipPlaceJson, pipJson, pipSysJson, plumEqJson, plumFixJson, stairRaiJson, roadJson, siteJson, sprkJson, stairJson, strFoundJson, strRebJson, strCoupJson, strStifJson, topographyJson, toposolidJson, projectId, projectName);

                // A false status means the send reported failure: its message is shown, the login
                // form is opened, and a warning asks the user to run the command again, because
                // this run does not resend the data after login.
                if (!sendResponse.status)
                {
                    TaskDialog.Show("Response", sendResponse.message);
                    // ShowDialog is called on the same LoginForm instance created above; the
                    // warning that follows is shown whatever happens in the form.
                    login.ShowDialog();
                    TaskDialog.Show("Warning", "To sync with Cyvivia Online, please try one more time.");
                }
                else
                {
                    // On success the response message is shown as it came back.
                    TaskDialog.Show("Response", sendResponse.message);
                }
               
            }
            else
            {
                // With no token file nothing is sent; after the login form the command goes on to
                // delete the schedules.
                login.ShowDialog();
            }

            // Delete the schedule
            doc.Delete(vs.Id);
            // Deleting each temporary schedule inside the still-open transaction keeps it out of
            // the committed model, while the exported CSV and JSON files stay on disk.
            doc.Delete(vs2.Id);
            doc.Delete(vs3.Id);
            doc.Delete(vs4.Id);
            doc.Delete(vs5.Id);
            doc.Delete(vs6.Id);
            doc.Delete(vs7.Id);
            doc.Delete(vs8.Id);
            doc.Delete(vs9.Id);
            doc.Delete(vs10.Id);
            doc.Delete(vs11.Id);
            doc.Delete(vs12.Id);
            doc.Delete(vs13.Id);
            doc.Delete(vs14.Id);
            doc.Delete(vs15.Id);
            doc.Delete(vs16.Id);
            doc.Delete(vs17.Id);
            doc.Delete(vs18.Id);
            doc.Delete(vs19.Id);
            doc.Delete(vs20.Id);
            doc.Delete(vs21.Id);
            doc.Delete(vs22.Id);
            doc.Delete(vs23.Id);
            doc.Delete(vs24.Id);
            doc.Delete(vs25.Id);
            doc.Delete(vs26.Id);
            doc.Delete(vs27.Id);
            doc.Delete(vs28.Id);
            doc.Delete(vs29.Id);
            doc.Delete(vs30.Id);
            doc.Delete(vs31.Id);
            doc.Delete(vs32.Id);
            doc.Delete(vs33.Id);
            doc.Delete(vs34.Id);
            doc.Delete(vs35.Id);
            doc.Delete(vs36.Id);
            doc.Delete(vs37.Id);
            doc.Delete(vs38.Id);
            doc.Delete(vs39.Id);
            doc.Delete(vs40.Id);
            doc.Delete(vs41.Id);
            doc.Delete(vs42.Id);
            doc.Delete(vs43.Id);
            doc.Delete(vs44.Id);
            doc.Delete(vs45.Id);
            doc.Delete(vs46.Id);
            doc.Delete(vs47.Id);
            doc.Delete(vs48.Id);
            doc.Delete(vs49.Id);
            doc.Delete(vs50.Id);
            doc.Delete(vs51.Id);
            doc.Delete(vs52.Id);
            doc.Delete(vs53.Id);
            doc.Delete(vs54.Id);
            doc.Delete(vs55.Id);
            doc.Delete(vs56.Id);
            doc.Delete(vs57.Id);
            doc.Delete(vs58.Id);
            doc.Delete(vs59.Id);
            doc.Delete(vs60.Id);
            // The deletions must cover every schedule created above; any schedule left out would
            // be committed into the model as a real schedule view.
            doc.Delete(vs61.Id);

            // Committing closes the transaction; with every created schedule already deleted, the
            // commit keeps none of them.
            t.Commit();

            // Succeeded is returned whether or not an upload was attempted or reported success.
            return Result.Succeeded;



        }
    }
}
