/*
 * Checks the detection legend: a row under predictionsContent and a box under rawImage for each
 * prediction of the chosen model, with row and box linked by index. The tests cover redrawing when
 * the model dropdown changes, selecting from either a row or a box, hiding boxes one at a time or
 * all together, and collapsing the legend. Every scene comes from Given.Detected, whose first
 * model gives three parts and whose second gives one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LegendTests
{
    /// <summary>
    /// Row names are read in child order, which is the display order.
    /// </summary>
    static List<string> Rows(Scene scene)
    {
        List<string> names = new List<string>();
        foreach (Transform row in scene.inventory.predictionsContent)
            names.Add(row.GetComponent<PredictionUIPrefab>().nameText.text);
        return names;
    }

    static PredictionUIPrefab Row(Scene scene, int index) => scene.inventory.predictionsContent.GetChild(index).GetComponent<PredictionUIPrefab>();

    [Fact]
    public void DetectionDrawsChosenImageSortedAndModelSwitchRedraws()
    {
        using Scene scene = Given.Detected();
        Assert.Same(scene.thumbnails.imagesData[0].originalTexture, scene.inventory.rawImage.texture);
        Assert.Equal(new[] { "Model One", "Model Two" }, scene.legend.detectionModelDropdown.options.ConvertAll(o => o.text));
        // The fixture's parts come back in this order, not in input order, and duplicates each
        // keep their own row.
        Assert.Equal(new[] { "3002", "3001", "3001" }, Rows(scene));
        Assert.Equal(3, scene.inventory.rawImage.transform.childCount);
        RectTransform box = (RectTransform)scene.inventory.rawImage.transform.GetChild(0);
        // The first row points at the first box, so row and box share an index.
        Assert.Same(box.GetComponent<PredictionRectPrefab>(), Row(scene, 0).predictionRectPrefab);
        // These pixel values come from the fixture's first box scaled onto the image.
        Assert.Equal((560f, -450f), (box.anchoredPosition.x, box.anchoredPosition.y));
        Assert.Equal((320f, 300f), (box.sizeDelta.x, box.sizeDelta.y));

        // Setting the value raises the dropdown's change event, which replaces the rows and
        // removes the old boxes.
        scene.legend.detectionModelDropdown.value = 1;
        Assert.Equal(new[] { "9999" }, Rows(scene));
        Assert.Equal(1, scene.inventory.rawImage.transform.childCount);

        // An answer with no data but new models leaves the drawn result unchanged.
        scene.pilot.ShowDetection("{\"data\":[],\"models\":[{\"key\":\"m1\",\"name\":\"A\"},{\"key\":\"m2\",\"name\":\"B\"}]}");
        Assert.Equal(new[] { "9999" }, Rows(scene));
        Assert.Equal(1, scene.inventory.rawImage.transform.childCount);
    }

    [Fact]
    public void SelectingRowsAndBoxesShowsPiecePictureAndSecondSelectionClears()
    {
        using Scene scene = Given.Detected();
        GameObject picture = scene.inventory.pieceImage;
        PredictionUIPrefab row = Row(scene, 1);

        row.OnClicked();
        Assert.True(row.selectedHighlight.activeSelf);
        Assert.True(picture.activeSelf);
        Assert.Equal("3001", picture.transform.GetChild(0).GetComponent<Image>().sprite.name);

        // A second click on the same row clears the selection and hides the picture.
        row.OnClicked();
        Assert.False(row.selectedHighlight.activeSelf);
        Assert.False(picture.activeSelf);
        Assert.Null(scene.legend.selectedUIPrediction);

        PredictionRectPrefab box = Row(scene, 0).predictionRectPrefab;
        // Clicking a box also highlights its matching row.
        box.OnClicked();
        Assert.True(box.selectedHighlight.activeSelf);
        Assert.True(Row(scene, 0).selectedHighlight.activeSelf);
        Assert.Equal("3002", picture.transform.GetChild(0).GetComponent<Image>().sprite.name);

        scene.legend.detectionModelDropdown.value = 1;
        Row(scene, 0).OnClicked();
        Assert.True(picture.activeSelf);
        // Part "9999" has no sprite, yet the picture panel still opens.
        Assert.Null(picture.transform.GetChild(0).GetComponent<Image>().sprite);
    }

    [Fact]
    public void BoxTogglesHideBoxesAndLegendCollapses()
    {
        using Scene scene = Given.Detected();
        // A row's toggle hides only its own box.
        Row(scene, 1).bBoxToggle.isOn = false;
        Assert.False(Row(scene, 1).predictionRectPrefab.gameObject.activeSelf);
        Assert.True(Row(scene, 0).predictionRectPrefab.gameObject.activeSelf);

        scene.inventory.toggleAllBBoxes.isOn = false;
        foreach (Transform box in scene.inventory.rawImage.transform)
            Assert.False(box.gameObject.activeSelf);
        // Turning the master toggle back on shows every box again, including the one the row
        // toggle hid.
        scene.inventory.toggleAllBBoxes.isOn = true;
        foreach (Transform box in scene.inventory.rawImage.transform)
            Assert.True(box.gameObject.activeSelf);

        // Collapsing zeroes the legend width, lets height drive the image width and flips the
        // arrow; a second call restores width 500 and arrow scale -1.
        scene.legend.ToggleLegend();
        Assert.Equal(0, scene.legend.myLayoutElement.minWidth);
        Assert.Equal(AspectRatioFitter.AspectMode.HeightControlsWidth, scene.inventory.rawImage.GetComponent<AspectRatioFitter>().aspectMode);
        Assert.Equal(1, scene.legend.toggleArrowIcon.localScale.x);
        scene.legend.ToggleLegend();
        Assert.Equal(500, scene.legend.myLayoutElement.minWidth);
        Assert.Equal(-1, scene.legend.toggleArrowIcon.localScale.x);
    }
}
