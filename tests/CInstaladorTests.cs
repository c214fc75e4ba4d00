using Grupos_PreInscritosxCicloEscolar;
using Xunit;

public class CInstaladorTests
{
    [Fact]
    public void GetAdjustedConnectionString_DropsEveryPairThatMentionsProvider()
    {
        var adjusted = new CInstalador().GetAdjustedConnectionString(
            "Provider=SQLOLEDB.1;Data Source=srv;PROVIDER=x;Password=myProvider;User ID=sa;");
        Assert.Equal("Data Source=srv;User ID=sa;;", adjusted);
    }
}
