/*
 * Checks that a fresh Game opens on the language panel and that login main is absent from the
 * shown tree.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void NewSaveShowsTheLanguagePanel()
    {
        Game game = new Game();

        string shown = game.Show();

        Assert.Contains("[LoginUIController/panelStack/panelLoginSelectLang]", shown);
        Assert.DoesNotContain("panelLoginMainUI", shown);
    }
}
