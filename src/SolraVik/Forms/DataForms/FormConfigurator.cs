/*
 * Saves and restores the position and size of a Windows Forms form and of its direct child
 * controls, in an XML file named after the form in the application's startup folder.
 * SaveFormConfiguration builds a DataSet with one table holding the form's bounds and one with a
 * row per control keyed by control name, then serializes it. LoadFormConfiguration reads that file
 * back and applies the stored values, matching controls by Name. Both methods build the same file
 * name, so a form must keep the same Name between saving and loading.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SolraVik.Forms.DataForms
{
    /// <summary>
    /// Classe que trata das configurações gerais de formulários. Que não tem uma configuração específica
    /// para eles.
    /// </summary>
    public class FormConfigurator
    {
        /// <summary>
        /// Construtor da classe
        /// </summary>
        public FormConfigurator()
        {
        }

        /// <summary>
        /// Este método é utilizado para carregar as configurações de layout de um determinado formulário.
        /// </summary>
        /// <param name="paramForm">Formulário que será configurado. É necessário passar a referência
        /// do formulário sendo instanciado que será configurado</param>
        public static void LoadFormConfiguration(Form paramForm)
        {
            // For a form whose Name is form1 this gives FormConfig_form1.xml inside the startup
            // folder, the same name SaveFormConfiguration writes to.
            string tempControlConfigurationFileName =
                Application.StartupPath + @"\" + @"FormConfig_" + paramForm.Name + @".xml";

            // With no saved file the form and its controls keep their designer layout and nothing
            // else happens.
            if (File.Exists(tempControlConfigurationFileName))
            {
                DataSet tempDataSetControlsConfiguration = new DataSet();
                tempDataSetControlsConfiguration.ReadXml(
                    tempControlConfigurationFileName, XmlReadMode.Auto);

                // Both table names must match the ones SaveFormConfiguration gives its DataTables.
                DataTable tempTabelaFormConfig = tempDataSetControlsConfiguration.Tables["TabelaFormConfig"];
                DataTable tempTabelaConfig = tempDataSetControlsConfiguration.Tables["TabelaConfig"];

                #region Configura o Formulário

                // Only the first row is read; SaveFormConfiguration writes exactly one form row.
                // Values go through ToString and int.Parse, so a non-numeric value in the file
                // throws FormatException.
                int tempX = int.Parse(tempTabelaFormConfig.Rows[0]["X"].ToString());
                int tempY = int.Parse(tempTabelaFormConfig.Rows[0]["Y"].ToString());
                int tempWidth = int.Parse(tempTabelaFormConfig.Rows[0]["Width"].ToString());
                int tempHeight = int.Parse(tempTabelaFormConfig.Rows[0]["Height"].ToString());

                Point tempFormPoint = new Point(tempX, tempY);
                paramForm.Location = tempFormPoint;
                paramForm.Width = tempWidth;
                paramForm.Height = tempHeight;

                #endregion Configura o Formulário

                #region Configura Controles

                // Only the form's direct children are visited; controls nested inside panels or
                // group boxes are not repositioned.
                foreach (Control tempControl in paramForm.Controls)
                {

                    object[] tempFindControl = new object[] { tempControl.Name };
                    // Find looks the name up through the table's primary key, which
                    // SaveFormConfiguration sets to ControlName, so each control is matched by its
                    // Name.
                    DataRow tempDataRowControl = tempTabelaConfig.Rows.Find(tempFindControl);

                    // Controls with no saved row, such as ones added after the file was written or
                    // the two that saving skips, keep their current bounds.
                    if (tempDataRowControl != null)
                    {
                        int tempControlX = int.Parse(tempDataRowControl["X"].ToString());
                        int tempControlY = int.Parse(tempDataRowControl["Y"].ToString());
                        int tempControlWidth = int.Parse(tempDataRowControl["Width"].ToString());
                        int tempControlHeight = int.Parse(tempDataRowControl["Height"].ToString());

                        Point tempControlPoint = new Point(tempControlX, tempControlY);
                        tempControl.Location = tempControlPoint;
                        tempControl.Width = tempControlWidth;
                        tempControl.Height = tempControlHeight;
                    }
                }

                #endregion Configura Controles
            }
        }

        /// <summary>
        /// Este método salva as configurações dos controles dos formulários.
        /// </summary>
        /// <param name="paramForm">Formulário que será utilizado para salvar a configuração.</param>
        public static void SaveFormConfiguration(Form paramForm)
        {
            try
            {
                // Same file name rule as LoadFormConfiguration; an existing file for this form is
                // overwritten.
                string tempControlConfigurationFileName =
                    Application.StartupPath + @"\" + @"FormConfig_" + paramForm.Name + @".xml";

                #region Configura dataSetControlsConfiguration

                DataTable tempTabelaFormConfig = new DataTable("TabelaFormConfig");
                tempTabelaFormConfig.Columns.Add("X", typeof(int));
                tempTabelaFormConfig.Columns.Add("Y", typeof(int));
                tempTabelaFormConfig.Columns.Add("Width", typeof(int));
                tempTabelaFormConfig.Columns.Add("Height", typeof(int));

                DataTable tempTabelaConfig = new DataTable("TabelaConfig");
                tempTabelaConfig.Columns.Add("ControlName", typeof(string));
                // The index is stored as a string; LoadFormConfiguration does not read it.
                tempTabelaConfig.Columns.Add("ControlIndex", typeof(string));
                tempTabelaConfig.Columns.Add("X", typeof(int));
                tempTabelaConfig.Columns.Add("Y", typeof(int));
                tempTabelaConfig.Columns.Add("Width", typeof(int));
                tempTabelaConfig.Columns.Add("Height", typeof(int));

                DataColumn[] tempPrimaryKeyControlName = new DataColumn[1];
                tempPrimaryKeyControlName[0] = tempTabelaConfig.Columns["ControlName"];
                // With ControlName as primary key, two controls sharing a Name make Rows.Add
                // throw, which the catch below reports, and no file is written because the writer
                // is only created after this loop.
                tempTabelaConfig.PrimaryKey = tempPrimaryKeyControlName;

                DataSet dataSetControlsConfiguration = new DataSet("dataSetControlsConfiguration");
                dataSetControlsConfiguration.Tables.Add(tempTabelaFormConfig);
                dataSetControlsConfiguration.Tables.Add(tempTabelaConfig);

                #endregion Configura dataSetControlsConfiguration

                #region Adiciona os dados de configuração do formulário a configuração

                // A single row with the form's current location and size, read back as Rows[0]
                // when loading.
                DataRow tempTabelaFormConfigNewRow = tempTabelaFormConfig.NewRow();
                tempTabelaFormConfigNewRow["X"] = paramForm.Location.X;
                tempTabelaFormConfigNewRow["Y"] = paramForm.Location.Y;
                tempTabelaFormConfigNewRow["Width"] = paramForm.Width;
                tempTabelaFormConfigNewRow["Height"] = paramForm.Height;
                tempTabelaFormConfig.Rows.Add(tempTabelaFormConfigNewRow);

                #endregion Adiciona os dados de configuração do formulário a configuração

                #region Adiciona os dados de configuração dos controles

                foreach (Control tempControl in paramForm.Controls)
                {
                    // These two names are left out of the file, so loading never moves or resizes
                    // them.
                    if ((tempControl.Name != "buttonConfig") & (tempControl.Name != "RectTracker"))
                    {
                        DataRow tempNewRow = tempTabelaConfig.NewRow();
                        tempNewRow["ControlName"] = tempControl.Name;
                        // Position of the control within the form's Controls collection at save
                        // time.
                        tempNewRow["ControlIndex"] = paramForm.Controls.IndexOf(tempControl);
                        tempNewRow["X"] = tempControl.Location.X;
                        tempNewRow["Y"] = tempControl.Location.Y;
                        tempNewRow["Width"] = tempControl.Width;
                        tempNewRow["Height"] = tempControl.Height;
                        tempTabelaConfig.Rows.Add(tempNewRow);
                    }
                }

                #endregion Adiciona os dados de configuração dos controles

                //Gravar o XML
                XmlSerializer tempSerializer = new XmlSerializer(typeof(DataSet));
                // The writer is opened only after both tables are filled, so any error while
                // collecting the data leaves a previous file untouched.
                TextWriter tempWriter = new StreamWriter(tempControlConfigurationFileName);
                // XmlSerializer on a DataSet writes its schema along with the data, which lets
                // ReadXml with XmlReadMode.Auto rebuild both tables when loading.
                tempSerializer.Serialize(tempWriter, dataSetControlsConfiguration);
                tempWriter.Close();
            }

            catch (Exception e)
            {
                // Any failure, including a duplicate control name or an unwritable folder, is only
                // shown to the user; the method does not rethrow.
                MessageBox.Show(e.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
