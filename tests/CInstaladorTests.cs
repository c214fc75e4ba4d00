/*
 * Tests for CInstalador that drive Install with no person present: a WinForms timer fills in or
 * closes every form Install opens, and the tests then read the XML config written beside the
 * program. The constructor resets the fixed program and config before each test, so every test
 * starts from the single "old" connection entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Grupos_PreInscritosxCicloEscolar;
using Xunit;

public class CInstaladorTests
{
    // Mono reads the fixed Windows target folder as part of a file name in the current folder.
    const string Config = @"C:\Program Files\Campus Norte\MateriasRepetidas\App.exe.config";
    const string Old = "<configuration><connectionStrings><add name=\"old\" connectionString=\"Data Source=old\" /></connectionStrings></configuration>";

    public CInstaladorTests()
    {
        // The program file must exist; the missing-program test shows Install treats its absence
        // as an error.
        File.WriteAllText(Config.Replace(".config", ""), "");
        File.WriteAllText(Config, Old);
    }

    // Runs Install as the example does; a form with a text box gets the connection and OK (none:
    // closed), any other is closed. Returns how many forms opened.
    static int Install(string configFile, string connection, string targetDir = null)
    {
        var installer = new CInstalador { Context = new InstallContext() };
        installer.Context.Parameters["configFile"] = configFile;
        // Null leaves the fixed target folder in use.
        installer.Context.Parameters["targetDir"] = targetDir;
        var seen = new List<Form>();
        using (var timer = new Timer { Interval = 200 })
        {
            timer.Tick += (s, e) =>
            {
                // Except(seen) handles each form only once, even if it is still open on a later
                // tick.
                foreach (var form in Application.OpenForms.Cast<Form>().Except(seen).ToList())
                {
                    seen.Add(form);
                    var text = form.Controls.OfType<TextBox>().FirstOrDefault();
                    if (text != null && connection != null)
                    {
                        text.Text = connection;
                        // With the MSDASC stub, the AcceptButton is OK, which stores the typed
                        // text.
                        form.AcceptButton.PerformClick();
                    }
                    else
                        form.Close();
                }
            };
            timer.Start();
            installer.Install(new Hashtable());
        }
        // Dialogs opened, including any error box.
        return seen.Count;
    }

    [Fact]
    public void Install_Confirmed_LeavesOnlyTheAdjustedConnection()
    {
        Assert.Equal(1, Install("App.exe", "Provider=SQLOLEDB.1;Data Source=srv;Initial Catalog=Escolar;"));
        var added = XDocument.Load(Config).Descendants("add").Single();
        Assert.Equal("Verificar_Numero_Oportunidad.My.MySettings.sqlconexion", (string)added.Attribute("name"));
        // Provider=SQLOLEDB.1 is dropped, and one more ";" follows the remaining text, giving the
        // double semicolon.
        Assert.Equal("Data Source=srv;Initial Catalog=Escolar;;", (string)added.Attribute("connectionString"));

        // A target folder passed by the setup host is used instead of the fixed one.
        Directory.CreateDirectory("other");
        File.WriteAllText("other/App.exe", "");
        File.WriteAllText("other/App.exe.config", Old);
        Install("App.exe", "Data Source=other", "other/");
        Assert.Equal("Data Source=other;", (string)XDocument.Load("other/App.exe.config").Descendants("add").Single().Attribute("connectionString"));
    }

    [Fact]
    public void Install_Cancelled_WritesNothing()
    {
        Assert.Equal(1, Install("App.exe", null));
        Assert.Equal(Old, File.ReadAllText(Config));
    }

    [Fact]
    public void Install_ProgramMissing_ShowsTheErrorAndCompletes()
    {
        // Two forms: the connection dialog, then the error box.
        Assert.Equal(2, Install("Missing.exe", "Data Source=srv"));
        Assert.False(File.Exists(Config.Replace("App", "Missing")));
    }

    [Fact]
    public void GetAdjustedConnectionString_DropsEveryPairThatMentionsProvider()
    {
        var adjusted = new CInstalador().GetAdjustedConnectionString(
            "Provider=SQLOLEDB.1;Data Source=srv;PROVIDER=x;Password=myProvider;User ID=sa;");
        // Password=myProvider goes too, because the match is on "provider" anywhere in a pair and
        // ignores case, as PROVIDER=x shows.
        Assert.Equal("Data Source=srv;User ID=sa;;", adjusted);
    }
}
