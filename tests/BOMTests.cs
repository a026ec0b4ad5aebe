/*
 * Checks the BOM rows a Scene builds once a package is chosen: one row per listed piece with
 * listed and found counts, how OnResetSession keeps or rolls back the counts from a shown
 * detection, and which popup appears on completion and on finish. Each test owns its Scene in a
 * using block, and most start from Given.Detected, which chooses the two-piece package, loads a
 * photo and shows a detection in which model m1 finds 3001 twice and 3002 once.
 */
using UnityEngine;
using Xunit;

public class BOMTests
{
    /// <summary>
    /// Walks bomContent's children for the row whose data has this piece code and gives null when
    /// none matches, so a caller reading a field of an unlisted code throws.
    /// </summary>
    static BOMPrefab Row(Scene scene, string code)
    {
        foreach (Transform row in scene.bomManager.bomContent)
            if (row.GetComponent<BOMPrefab>().myData.pieceCode == code)
                return row.GetComponent<BOMPrefab>();
        return null;
    }

    [Fact]
    public void ChosenPackageGivesOneRowPerPieceWithNoneFound()
    {
        using Scene scene = new Scene();
        scene.ChoosePackage(Given.Package);
        Assert.False(scene.inventory.choosePackagePanel.activeSelf);
        Assert.Equal(2, scene.bomManager.bomContent.childCount);
        BOMPrefab row = scene.bomManager.bomContent.GetChild(0).GetComponent<BOMPrefab>();
        // The package lists 3001 with quantity 2, so before any detection its row reads 2 listed
        // and 0 found.
        Assert.Equal(("3001", "2", "0"), (row.myData.pieceCode, row.bomQuantity.text, row.foundQuantity.text));
        Assert.Equal("3001", row.pieceImage.sprite.name);
    }

    [Fact]
    public void CheckCountsPiecesDiscardRollsBackSaveKeepsAndCompleteBomGoesHome()
    {
        using Scene scene = Given.Detected();
        // The counts 2 and 1 are m1's hits in Given.Detection, 3001 twice and 3002 once.
        Assert.Equal(("2", "1"), (Row(scene, "3001").foundQuantity.text, Row(scene, "3002").foundQuantity.text));
        Assert.True(Row(scene, "3001").detectedIndicator.gameObject.activeSelf);

        // With false the session is discarded: found counts return to 0, rows are unfinished, the
        // indicator hides and no popup shows.
        scene.pilot.OnResetSession(false);
        Assert.Equal(("0", "0"), (Row(scene, "3001").foundQuantity.text, Row(scene, "3002").foundQuantity.text));
        Assert.False(Row(scene, "3001").finished);
        Assert.False(Row(scene, "3001").detectedIndicator.gameObject.activeSelf);
        Assert.False(scene.popup.panel.activeSelf);

        // The detection is shown again because the discard cleared its counts; saving with true
        // then keeps 2 and 1, both rows meet their listed quantities, and the popup offers only
        // its first button.
        scene.pilot.ShowDetection(Given.Detection("shot.png"));
        scene.pilot.OnResetSession(true);
        Assert.Equal(("2", "1"), (Row(scene, "3001").foundQuantity.text, Row(scene, "3002").foundQuantity.text));
        Assert.True(Row(scene, "3001").finished && Row(scene, "3002").finished);
        Assert.True(scene.popup.panel.activeSelf);
        Assert.Equal("Session", scene.popup.titleText.text);
        Assert.False(scene.popup.buttons[1].gameObject.activeSelf);
        Assert.Equal("Done", scene.popup.buttonTexts[0].text);

        // Done calls SceneManager.LoadScene(0), which here only writes to the console, so the
        // captured log is searched.
        string log = Given.Log(() => scene.popup.buttons[0].onClick.Invoke());
        Assert.Contains("LoadScene 0", log);
        Assert.False(scene.popup.panel.activeSelf);
    }

    [Fact]
    public void MorePiecesFoundThanListedLeaveTheRowUnfinished()
    {
        using Scene scene = Given.Detected("{\"bom\":[{\"pieceCode\":\"3001\",\"quantity\":1},{\"pieceCode\":\"3002\",\"quantity\":1}]}");
        scene.pilot.OnResetSession(true);
        Assert.Equal("2", Row(scene, "3001").foundQuantity.text);
        Assert.False(Row(scene, "3001").finished);
        Assert.True(Row(scene, "3002").finished);
        Assert.False(scene.popup.panel.activeSelf);
    }

    [Fact]
    public void FinishShowsFailedThenPassed()
    {
        using Scene scene = Given.Detected();
        scene.pilot.OnResetSession(false);
        // With counts reset to 0 the check fails; after the detection is shown and saved again,
        // the popup reports it passed.
        scene.pilot.OnFinishClicked();
        Assert.Equal("BOM check failed", scene.popup.messageText.text);

        scene.pilot.ShowDetection(Given.Detection("shot.png"));
        scene.pilot.OnResetSession(true);
        scene.pilot.OnFinishClicked();
        Assert.Equal("BOM Status", scene.popup.titleText.text);
        Assert.Equal("BOM check passed", scene.popup.messageText.text);
    }
}
