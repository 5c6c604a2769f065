using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>The Jelly game: columns of letters slid up and down to spell the level's words.</summary>
public class JellyTests : GameTest
{
    static JellyLevel Level => JellyGameplayScripts.instance.currentLevel;

    static bool IsAnswer(string word) => Level.KeyAnswers.Contains(word) || Level.DummyAnswers.Contains(word);

    /// <summary>Drags a column by its middle so that it ends dy (world units) higher.</summary>
    string Slide(JellyColumn column, float dy)
    {
        var p = column.transform.position;
        return Run(string.Format(CultureInfo.InvariantCulture, "drag {0},{1} {0},{2}", p.x, p.y, p.y + dy), "show");
    }

    [Fact]
    public void SpellingEveryWordLoadsTheNextLevel()
    {
        StartGame();
        Assert.Contains("Canvas/LevelNumber: مرحله شماره", Run("load JellyGameplay", "wait 1", "show"));
        var level = Level;
        var columns = JellyContainer.instance.allColumns;
        foreach (string word in level.KeyAnswers)
        {
            string shown = null;
            for (int c = 0; c < columns.Count; c++)
            {
                // A tile sits at y = -0.7 * Index when it is the column's active one.
                var tile = columns[c].allTiles.Where(t => t.Text == word[c].ToString()).OrderBy(t => t.IsCorrect).First();
                shown = Slide(columns[c], -0.7f * tile.Index - columns[c].transform.position.y);
            }
            Assert.Contains("Canvas/Word: " + word, shown);
            Assert.All(columns, c => Assert.True(c.activeTile.IsCorrect));
            Assert.Same(level, Level);
        }
        string next = Run("wait 2", "show");
        Assert.NotSame(level, Level);
        Assert.DoesNotContain("Canvas/Word", next);
        Assert.All(JellyContainer.instance.allColumns.SelectMany(c => c.allTiles), t => Assert.False(t.IsCorrect));
        Assert.Equal(Level.CharLists.Count, GameHost.Find("Columns").transform.childCount);
    }

    [Fact]
    public void ColumnStopsAtItsEndTileAndAWrongWordMarksNothing()
    {
        StartGame();
        Run("load JellyGameplay", "wait 1");
        // Columns snap within their container, which need not sit at the world's origin.
        JellyContainer.instance.transform.position = new UnityEngine.Vector3(0, 1, 0);
        var columns = JellyContainer.instance.allColumns;
        // Slides one column far past either end, where its first or last tile becomes active,
        // choosing a column and end that spell no answer.
        var moves = from c in columns from up in new[] { true, false }
                    let end = up ? c.allTiles.First() : c.allTiles.Last()
                    let word = string.Concat(columns.Select(o => o == c ? end.Text : o.activeTile.Text))
                    where !IsAnswer(word)
                    select (c, up, end, word);
        var (column, upward, endTile, spelled) = moves.First();
        string shown = Slide(column, upward ? 10 : -10);
        Assert.Same(endTile, column.activeTile);
        Assert.Equal(-0.7f * endTile.Index, column.transform.localPosition.y, 3);
        Assert.Contains("Canvas/Word: " + spelled, shown);
        Assert.All(columns.SelectMany(c => c.allTiles), t => Assert.False(t.IsCorrect));
    }
}
