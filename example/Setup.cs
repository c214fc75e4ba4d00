// Does the setup host's part: gives CInstalador the /name=value parameters of the command
// line as its InstallContext and runs Install, as InstallUtil or Windows Installer would.
using System.Collections;
using System.Configuration.Install;
using Grupos_PreInscritosxCicloEscolar;

static class Setup
{
    static void Main(string[] args)
    {
        var installer = new CInstalador { Context = new InstallContext() };
        foreach (string arg in args)
        {
            string[] pair = arg.TrimStart('/').Split(new[] { '=' }, 2);
            installer.Context.Parameters[pair[0]] = pair.Length > 1 ? pair[1] : "";
        }
        installer.Install(new Hashtable());
    }
}
