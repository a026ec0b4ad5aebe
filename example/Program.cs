/*
 * Runs a text-driven session against the scene. Main reads commands one line at a time. Run maps
 * the first word to one scene action, using the remaining words as arguments. PrintScreen then
 * dumps the BOM, thumbnails, legend, boxes and popup. A command that is not recognised skips the
 * print. A command that throws still gets one, so the state after a partial failure is visible.
 * The scene is built once and shared by every command; the webcam view exists only after "camera".
 */
using System;
using System.IO;
using System.Linq;
using CameraShot;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then takes a user's actions from standard input, one a line, and
/// prints what the screen shows after each. An exception is reported in one line, as Unity's
/// console logs it, and the host goes on.
/// </summary>
public static class Program
{
    /// <summary>
    /// Built once in Main and read by every later command and screen print.
    /// </summary>
    static Scene scene;
    /// <summary>
    /// Stays null until "camera" runs, so "photo" before that throws a NullReferenceException,
    /// which Main reports like any other error.
    /// </summary>
    static GetCam webCam;

    public static void Main()
    {
        scene = new Scene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces collapse into one separator, and a blank line gives no words, so it
            // is skipped without any output.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                if (!Run(words))
                {
                    Console.WriteLine("unknown command: " + line);
                    // Skips PrintScreen, so only recognised commands print the screen.
                    continue;
                }
            }
            catch (Exception e)
            {
                // Example: "load x.png" with no such file prints "FileNotFoundException: no such
                // file: x.png". The screen is still printed after it.
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
            PrintScreen();
        }
    }

    /// <summary>
    /// Returns false only from the default case. A command missing its argument, such as "load"
    /// alone, throws IndexOutOfRangeException at w[1], which Main reports.
    /// </summary>
    static bool Run(string[] w)
    {
        Inventory inv = scene.inventory;
        switch (w[0])
        {
            case "package": scene.ChoosePackage(File.ReadAllText(w[1])); break;
            // The path goes to the PC settings object, which Scene built around the same FBEvent
            // that both the Manager and DebugManager listeners hear.
            case "load": inv.loadPC.RaiseMyEvent(Existing(w[1])); break;
            // Enum.Parse is case-sensitive here, so the name must match exactly, for example
            // "vertical". An unknown name throws ArgumentException.
            case "shot": CameraShotEventListener.DeliverPhoto(Existing(w[1]), Enum.Parse<ImageOrientation>(w[2])); break;
            case "capture": scene.pilot.CaptureImage(); break;
            // The index is a 0-based child position among the thumbnails.
            case "select": scene.thumbnails.content.GetChild(int.Parse(w[1])).GetComponent<Toggle>().isOn = true; break;
            case "delete": scene.thumbnails.DeleteSelected(); break;
            case "clear": scene.thumbnails.DeleteAll(); break;
            case "bearer":
                // The text is set before the event is invoked because SaveBearer, wired to
                // onEndEdit, reads the field's text rather than the argument.
                inv.bearerInputfield.text = w[1];
                inv.bearerInputfield.onEndEdit.Invoke(w[1]);
                break;
            case "detect": scene.pilot.ShowDetection(File.ReadAllText(w[1])); break;
            case "model":
                int model = int.Parse(w[1]);
                // Checked before setting the value so the error names the model. With three
                // options, "model 3" throws.
                if (model < 0 || model >= scene.legend.detectionModelDropdown.options.Count)
                    throw new ArgumentOutOfRangeException("model", "no model " + model);
                scene.legend.detectionModelDropdown.value = model;
                break;
            case "row": Row(w[1]).OnClicked(); break;
            // The index counts every child of the photo, hidden boxes included, matching the order
            // that PrintScreen lists.
            case "box": inv.rawImage.transform.GetChild(int.Parse(w[1])).GetComponent<PredictionRectPrefab>().OnClicked(); break;
            case "bbox": Row(w[1]).bBoxToggle.isOn = On(w[2]); break;
            case "boxes": inv.toggleAllBBoxes.isOn = On(w[1]); break;
            case "legend": scene.legend.ToggleLegend(); break;
            case "save": scene.pilot.OnResetSession(true); break;
            case "discard": scene.pilot.OnResetSession(false); break;
            case "finish": scene.pilot.OnFinishClicked(); break;
            case "popup":
                // Popup buttons are numbered 1 to 3 and map to buttons[0] to buttons[2]; "popup 0"
                // gives index -1 and throws.
                Button button = scene.popup.buttons[int.Parse(w[1]) - 1];
                // A button that the popup did not show cannot be clicked, so it is refused rather
                // than invoked.
                if (!button.gameObject.activeInHierarchy)
                    throw new InvalidOperationException("popup button " + w[1] + " is not shown");
                button.onClick.Invoke();
                break;
            case "camera": webCam = scene.OpenCamera(); break;
            case "photo": webCam.callTakePhoto(); break;
            default: return false;
        }
        return true;
    }

    /// <summary>
    /// A file browser or camera only hands on files that exist.
    /// </summary>
    static string Existing(string path)
    {
        if (!File.Exists(path))
            throw new FileNotFoundException("no such file: " + path);
        return path;
    }

    /// <summary>
    /// The index is a 0-based child position among the legend's prediction rows.
    /// </summary>
    static PredictionUIPrefab Row(string index)
    {
        return scene.inventory.predictionsContent.GetChild(int.Parse(index)).GetComponent<PredictionUIPrefab>();
    }

    static bool On(string word)
    {
        // Only the exact lower-case words are accepted; "On" or "1" throws.
        if (word != "on" && word != "off")
            throw new ArgumentException("on or off expected, not " + word);
        return word == "on";
    }

    /// <summary>
    /// Prints a fixed set of lines, plus a popup line only while the popup panel is active. Each
    /// list is joined with " | " in child order, so positions match the indices that "select",
    /// "row" and "box" take.
    /// </summary>
    static void PrintScreen()
    {
        Inventory inv = scene.inventory;
        Console.WriteLine("BOM: " + Join(scene.bomManager.bomContent, t =>
        {
            BOMPrefab r = t.GetComponent<BOMPrefab>();
            // A BOM row reads like "P1 0/3 detected finished": the code, then the found count over
            // the required count, then the flags.
            return $"{r.myData.pieceCode} {r.foundQuantity.text}/{r.bomQuantity.text}{(r.detectedIndicator.gameObject.activeSelf ? " detected" : "")}{(r.finished ? " finished" : "")}";
        }));
        Console.WriteLine("Thumbnails: " + Join(scene.thumbnails.content, t => t.GetComponent<Toggle>().isOn ? "[on]" : "[ ]")
            + "; images: " + string.Join(", ", scene.thumbnails.imagesData.Select(d => $"{d.fileName} {d.originalTexture.width}x{d.originalTexture.height}"))
            + "; delete " + (scene.deleteButton.interactable ? "interactable" : "not interactable"));
        Console.WriteLine("Legend: models " + string.Join(", ", scene.legend.detectionModelDropdown.options.Select((o, i) => i == scene.legend.detectionModelDropdown.value ? "*" + o.text : o.text))
            + "; width " + scene.legend.myLayoutElement.minWidth
            + "; piece picture " + (inv.pieceImage.activeSelf ? inv.pieceImage.transform.GetChild(0).GetComponent<Image>().sprite?.name ?? "none" : "hidden"));
        Console.WriteLine("  rows: " + Join(inv.predictionsContent, t =>
        {
            PredictionUIPrefab r = t.GetComponent<PredictionUIPrefab>();
            return r.nameText.text + (r.selectedHighlight.activeSelf ? " selected" : "") + (r.predictionRectPrefab.gameObject.activeSelf ? "" : " box hidden");
        }));
        Console.WriteLine("  boxes: " + Join(inv.rawImage.transform, t =>
        {
            // Hidden boxes keep their place in the list so later box indices stay correct.
            if (!t.gameObject.activeSelf)
                return "hidden";
            RectTransform r = (RectTransform)t;
            PredictionRectPrefab box = t.GetComponent<PredictionRectPrefab>();
            return $"{box.prediction.name} at ({r.anchoredPosition.x},{r.anchoredPosition.y}) size {r.sizeDelta.x}x{r.sizeDelta.y}{(box.selectedHighlight.activeSelf ? " selected" : "")}";
        }));
        if (scene.popup.panel.activeSelf)
            Console.WriteLine($"Popup: {scene.popup.titleText.text}: {scene.popup.messageText.text} "
                + string.Join(" ", scene.popup.buttons.Where(b => b.gameObject.activeSelf).Select(b => "[" + b.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text + "]")));
    }

    /// <summary>
    /// Walks the parent's direct children in order and joins their descriptions.
    /// </summary>
    static string Join(Transform parent, Func<Transform, string> describe)
    {
        return string.Join(" | ", parent.Cast<Transform>().Select(describe));
    }
}
