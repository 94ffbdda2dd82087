/*
 * Loads and saves DataSet contents as XML files kept in the directory that holds the executing
 * assembly. xmlFileToDataSet reads a named file; if the file is missing, it builds default data
 * with one of two private builders, chosen by whether the file name contains a resource string,
 * and writes that data out. For one kind of existing file it calls updateNewXmlValues, which
 * appends default rows the user's table lacks, and it saves the file again only if rows were
 * added. datasetToXmlFile writes a dataset back, but only over a file that already exists. Table
 * names, column names and cell values all come from ResourceLoader by numeric key.
 */
using System;
using System.Text;
using System.Data;
using System.IO;
using Localization;

namespace CurtainCallControls
{
    /// <summary>
    /// Description: This class provides services to handle XML file operations.
    /// </summary>
    public class CurtainCallXML
    {
        private DataSet ds;

        /// <summary>
        /// Constructor for class
        /// </summary>
        public CurtainCallXML()
        {
            ds = new DataSet();
        }
        /// <summary>
        /// This method checks to see if the file exits
        /// </summary>
        /// <param name="strFilename">Full file name and path</param>
        /// <returns>true or false</returns>
        public bool fileExists(string strFilename)
        {
            return System.IO.File.Exists(strFilename);
        }

        /// <summary>
        /// This method saves a dataset to an existing XML file
        /// </summary>
        /// <param name="ds">DataSet containing data</param>
        /// <param name="strXmlFile">XML File</param>
        public void datasetToXmlFile(DataSet ds, string strXmlFile)
        {
            // Paths are built by joining the assembly directory and the file name with a
            // backslash, so strXmlFile is taken as relative to that directory.
            string strAssemblyPath = GetAssemblyPath();
            
            // A missing file is left missing and nothing is written; xmlFileToDataSet is the only
            // method here that creates files.
            if (fileExists(strAssemblyPath + "\\" + strXmlFile) == true)
            {
                // WriteXml replaces the whole file with the dataset's current contents.
                ds.WriteXml(strAssemblyPath + "\\" + strXmlFile);
            }
        }

        /// <summary>
        /// This method loads a .NET dataset with data from an XML file
        /// If the file doesn't exist create the XML file with default data
        /// </summary>
        /// <param name="strXmlFile">XML File</param>
        /// <returns>DataSet containing data</returns>
        public DataSet xmlFileToDataSet(string strXmlFile)
        {
            // This local shadows the field of the same name, so the result never touches the
            // instance's dataset.
            DataSet ds = new DataSet();
            string strAssemblyPath = GetAssemblyPath();

            // When the file is missing, default data is built and saved so that later calls find
            // the file.
            if (fileExists(strAssemblyPath + "\\" + strXmlFile) == false)
            {
                // Both checks run independently. If the name contains both strings, the dates
                // table built second replaces the help table. If it contains neither, ds stays an
                // empty DataSet with no tables, and that is what gets written and returned.
                if (strXmlFile.Contains(ResourceLoader.GetString(8446)))
                {
                    ds = CreateNewHelpTable();
                }

                if (strXmlFile.Contains(ResourceLoader.GetString(8484)))
                {
                    ds = CreateDatesTable();
                }

                // The defaults are written before returning, so the caller gets the same data that
                // now sits on disk.
                ds.WriteXml(strAssemblyPath + "\\" + strXmlFile);
            }
            else
            {
                // ReadXml adds the file's tables and rows to the empty dataset, with column types
                // taken from any schema the file holds.
                ds.ReadXml(strAssemblyPath + "\\" + strXmlFile);

                // Only files whose names contain this resource string are topped up with new
                // default rows.
                if (strXmlFile.Contains(ResourceLoader.GetString(8392)))
                {
                    // This assumes the file produced at least one table; Tables[0] is the table
                    // that updateNewXmlValues compares.
                    int oldRowCount = ds.Tables[0].Rows.Count;
                    ds = updateNewXmlValues(ds, ResourceLoader.GetString(8416));
                    int newRowCount = ds.Tables[0].Rows.Count;

                    // The file is rewritten only when rows were actually appended, so an
                    // up-to-date file is left untouched.
                    if (newRowCount > oldRowCount)
                    {
                        ds.WriteXml(strAssemblyPath + "\\" + strXmlFile);
                    }
                }
            }

            return ds;
        }

        /// <summary>
        /// This method gets the local application path
        /// </summary>
        /// <returns>Returns the full path of the application</returns>
        public string GetAssemblyPath()
        {
            // CodeBase is a URI such as a file: path; converting it to LocalPath and taking the
            // directory gives the folder that holds the assembly file.
            return Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        }

        /// <summary>
        /// This method creates the default help data
        /// </summary>
        /// <returns>DataSet containing the default data</returns>
        private DataSet CreateNewHelpTable()
        {
            DataSet ds = new DataSet();
            // The table takes its name from a resource string, and every later ds.Tables lookup by
            // name must resolve to this same table.
            DataTable dt = new DataTable(ResourceLoader.GetString(8514));
            ds.Tables.Add(dt);

            // Both columns are typed string, and the first two columns are what updateNewXmlValues
            // copies by ordinal.
            ds.Tables[ResourceLoader.GetString(8534)].Columns.Add(ResourceLoader.GetString(8554), typeof(string));
            ds.Tables[ResourceLoader.GetString(8590)].Columns.Add(ResourceLoader.GetString(8610), typeof(string));

            // A new row takes the table's schema, and its cells are filled by column name before
            // Rows.Add attaches it.
            DataRow row = ds.Tables[ResourceLoader.GetString(8630)].NewRow();
            row[ResourceLoader.GetString(8650)] = ResourceLoader.GetString(8686);
            row[ResourceLoader.GetString(8712)] = ResourceLoader.GetString(8732);
            ds.Tables[ResourceLoader.GetString(8746)].Rows.Add(row);

            // AcceptChanges commits the added rows so their RowState is Unchanged rather than
            // Added.
            ds.AcceptChanges();

            return ds;
        }

        /// <summary>
        /// This method creates the default dates data
        /// </summary>
        /// <returns>DataSet containing the default data</returns>
        private DataSet CreateDatesTable()
        {
            // The dates table is built the same way as the help table: one named table with two
            // string columns.
            DataSet ds = new DataSet();
            DataTable dt = new DataTable(ResourceLoader.GetString(8766));
            ds.Tables.Add(dt);

            ds.Tables[ResourceLoader.GetString(8792)].Columns.Add(ResourceLoader.GetString(8818), typeof(string));
            ds.Tables[ResourceLoader.GetString(8836)].Columns.Add(ResourceLoader.GetString(8862), typeof(string));

            // The rows are added in a fixed order. This order matters because updateNewXmlValues
            // appends defaults by position; for example, a user table with 10 rows receives rows
            // 10 through 12 of these 13.
            DataRow row = ds.Tables[ResourceLoader.GetString(8890)].NewRow();
            row[ResourceLoader.GetString(8916)] = ResourceLoader.GetString(8934);
            row[ResourceLoader.GetString(8980)] = ResourceLoader.GetString(9008);
            ds.Tables[ResourceLoader.GetString(9016)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(9042)].NewRow();
            row[ResourceLoader.GetString(9068)] = ResourceLoader.GetString(9086);
            row[ResourceLoader.GetString(9120)] = ResourceLoader.GetString(9148);
            ds.Tables[ResourceLoader.GetString(9154)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(9180)].NewRow();
            row[ResourceLoader.GetString(9206)] = ResourceLoader.GetString(9224);
            row[ResourceLoader.GetString(9266)] = ResourceLoader.GetString(9294);
            ds.Tables[ResourceLoader.GetString(9306)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(9332)].NewRow();
            row[ResourceLoader.GetString(9358)] = ResourceLoader.GetString(9376);
            row[ResourceLoader.GetString(9422)] = ResourceLoader.GetString(9450);
            ds.Tables[ResourceLoader.GetString(9464)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(9490)].NewRow();
            row[ResourceLoader.GetString(9516)] = ResourceLoader.GetString(9534);
            row[ResourceLoader.GetString(9590)] = ResourceLoader.GetString(9618);
            ds.Tables[ResourceLoader.GetString(9632)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(9658)].NewRow();
            row[ResourceLoader.GetString(9684)] = ResourceLoader.GetString(9702);
            row[ResourceLoader.GetString(9722)] = ResourceLoader.GetString(9750);
            ds.Tables[ResourceLoader.GetString(9762)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(9788)].NewRow();
            row[ResourceLoader.GetString(9814)] = ResourceLoader.GetString(9832);
            row[ResourceLoader.GetString(9866)] = ResourceLoader.GetString(9894);
            ds.Tables[ResourceLoader.GetString(9906)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(9932)].NewRow();
            row[ResourceLoader.GetString(9958)] = ResourceLoader.GetString(9976);
            row[ResourceLoader.GetString(10008)] = ResourceLoader.GetString(10036);
            ds.Tables[ResourceLoader.GetString(10050)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(10076)].NewRow();
            row[ResourceLoader.GetString(10102)] = ResourceLoader.GetString(10120);
            row[ResourceLoader.GetString(10160)] = ResourceLoader.GetString(10188);
            ds.Tables[ResourceLoader.GetString(10200)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(10226)].NewRow();
            row[ResourceLoader.GetString(10252)] = ResourceLoader.GetString(10270);
            row[ResourceLoader.GetString(10302)] = ResourceLoader.GetString(10330);
            ds.Tables[ResourceLoader.GetString(10342)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(10368)].NewRow();
            row[ResourceLoader.GetString(10394)] = ResourceLoader.GetString(10412);
            row[ResourceLoader.GetString(10436)] = ResourceLoader.GetString(10464);
            ds.Tables[ResourceLoader.GetString(10476)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(10502)].NewRow();
            row[ResourceLoader.GetString(10528)] = ResourceLoader.GetString(10546);
            row[ResourceLoader.GetString(10574)] = ResourceLoader.GetString(10602);
            ds.Tables[ResourceLoader.GetString(10616)].Rows.Add(row);

            row = ds.Tables[ResourceLoader.GetString(10642)].NewRow();
            row[ResourceLoader.GetString(10668)] = ResourceLoader.GetString(10686);
            row[ResourceLoader.GetString(10728)] = ResourceLoader.GetString(10756);
            ds.Tables[ResourceLoader.GetString(10774)].Rows.Add(row);

            // Committing the rows leaves the dataset with no pending changes before it is returned
            // or written.
            ds.AcceptChanges();

            return ds;
        }

        /// <summary>
        /// This method adds the rows of the default data that are missing from the user's dataset
        /// </summary>
        /// <param name="UserDataSet">DataSet loaded from the user's file</param>
        /// <param name="strSystemDataSet">Name of the default data to compare with</param>
        /// <returns>DataSet containing the updated data</returns>
        public DataSet updateNewXmlValues(DataSet UserDataSet, string strSystemDataSet)
        {
            // strSystemDataSet must equal one of the two resource strings below. Otherwise this
            // dataset has no tables, and the Tables[0] access further down fails.
            DataSet systemDataSet = new DataSet();

            // The name is compared with exact string equality, unlike the Contains checks that
            // xmlFileToDataSet applies to file names.
            if (strSystemDataSet == ResourceLoader.GetString(10800))
            {
                systemDataSet = CreateDatesTable();
            }
            else if (strSystemDataSet == ResourceLoader.GetString(10824))
            {
                systemDataSet = CreateNewHelpTable();
            }

            // The difference is the default row count minus the user's row count; 13 default rows
            // against 10 user rows gives 3.
            int difference = systemDataSet.Tables[0].Rows.Count - UserDataSet.Tables[0].Rows.Count;

            // When both tables have the same row count, the user's dataset is returned unchanged,
            // without even calling AcceptChanges.
            if (difference == 0)
            {
                return UserDataSet;
            }

            // The loop starts at count minus difference, e.g. 13 − 3 = 10, and copies rows 10, 11
            // and 12. Rows are matched only by position, not by content. If the user has more rows
            // than the defaults, the start index lies past the end and nothing is copied.
            for (int index = systemDataSet.Tables[0].Rows.Count - difference; index < systemDataSet.Tables[0].Rows.Count; index++)
            {
                DataRow row = UserDataSet.Tables[0].NewRow();
                // Cells are copied by ordinal, so the user's table must have at least two columns
                // in the same order as the default table.
                row[0] = systemDataSet.Tables[0].Rows[index][0];
                row[1] = systemDataSet.Tables[0].Rows[index][1];
                UserDataSet.Tables[0].Rows.Add(row);
            }

            // The appended rows are committed, so the returned dataset holds no pending changes.
            UserDataSet.AcceptChanges();

            return UserDataSet;
        }
    }
}
