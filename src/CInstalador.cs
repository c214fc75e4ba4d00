/*
 * Lets the user build a database connection in the OLE DB Data Link dialog while the program is
 * installed, then writes it into the installed program's configuration. Install calls the base
 * installer, shows the dialog, and only continues if the user confirms it. It finds the file from
 * the targetDir and configFile parameters, removes provider entries from the connection string,
 * and stores the result as the only entry under a fixed name. Any error inside that step is shown
 * in a message box, so Install still returns normally.
 */
using ADODB;
using MSDASC;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace Grupos_PreInscritosxCicloEscolar
{
    /// <summary>
    /// RunInstaller(true) lets installer tools find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class CInstalador : System.Configuration.Install.Installer
    {
        private System.ComponentModel.IContainer components = null;
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if ((disposing && (components != null)))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        public CInstalador()
        {
            InitializeComponent();
        }//CInstalador
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);
            var dl = new MSDASC.DataLinksClass();
            ADODB.Connection cn = new ADODB.ConnectionClass();
            Object objcn = cn;
            // PromptEdit fills cn through the dialog; if the dialog is not confirmed, no
            // configuration is touched.
            if (dl.PromptEdit(ref objcn) == true)
            {
                try
                {
                    string targetDir = Context.Parameters["targetDir"];
                    targetDir = targetDir ?? @"C:\Program Files\Campus Norte\MateriasRepetidas\";

                    if ((targetDir == null))
                        throw (new InstallException("Target directory not specified"));
                    string configfile = Context.Parameters["configFile"];
                    // Plain concatenation, so targetDir must end with a path separator.
                    string configFullpath = targetDir + configfile;
                    if (System.IO.File.Exists(configFullpath) == false)
                        throw (new InstallException(string.Format("Configuration file {0} not found", configFullpath)));
                    // OpenExeConfiguration treats the path as an executable and opens its matching
                    // .config file.
                    Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(configFullpath);
                    System.Configuration.ConnectionStringSettings cnsection = new System.Configuration.ConnectionStringSettings();
                    cnsection.Name = "Verificar_Numero_Oportunidad.My.MySettings.sqlconexion";
                    string myNewConnString = GetAdjustedConnectionString(cn.ConnectionString);
                    cnsection.ConnectionString = myNewConnString;

                    // Clearing first leaves the new entry as the only connection string in this
                    // file.
                    config.ConnectionStrings.ConnectionStrings.Clear();
                    config.ConnectionStrings.ConnectionStrings.Add(cnsection);
                    ConfigurationSection connstrings = config.GetSection("connectionStrings");
                    // ForceSave makes Save write the section even when it is not seen as modified.
                    if ((connstrings != null && connstrings.IsReadOnly() == false))
                        connstrings.SectionInformation.ForceSave = true;

                    config.Save();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }/*PromptEdit='OpenDialog*/
        }//Install

        public string GetAdjustedConnectionString(string connectionString)
        {
            // Example: "Provider=SQLOLEDB.1;Data Source=srv;Initial Catalog=db" gives "Data
            // Source=srv;Initial Catalog=db;". Any segment containing "provider" in any case is
            // dropped, and each kept segment gets a trailing semicolon.
            string[] originalParams = connectionString.Split(';');
            var newConnString = new StringBuilder();
            foreach (string s in originalParams)
                if (!Regex.IsMatch(s, "provider", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                {
                    newConnString.AppendFormat("{0};", s);
                }

            return newConnString.ToString();

        }
        //GetAdjustedConnectionString

    }//CInstalador    
}//namespace
