/*
 * Serializable classes mirroring a detection result. JSONData holds the Model list, Progress
 * counters, status, tid, and one Datum per image-and-model pair with its predictions and unique
 * part counts. Legend picks a Datum by imageName and modelKey and turns each Prediction into UI.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Datum
{
    public string imageName;
    public string modelKey;
    public int partsDetected;
    /// <summary>
    /// The lists start empty, so Count checks work before any data is added.
    /// </summary>
    public List<Prediction> predictions = new List<Prediction>();
    public List<UniquePart> uniqueParts = new List<UniquePart>();
}

[System.Serializable]
public class Model
{
    public string key;
    public string name;
    public string version;
}

[System.Serializable]
public class Prediction
{
    public double confidence;
    public string name;
    public int partClass;
    public double xmax;
    public double xmin;
    public double ymax;
    public double ymin;

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Returns a Rect whose position is the box centre, not its corner, scaled by photoResolution;
    /// e.g. xmin 0.2, xmax 0.6, ymin 0.1, ymax 0.3 at 1000x500 gives x 400, y 100, width 400,
    /// height 100.
    /// </summary>
    public Rect GetRect(Vector2 photoResolution)
    {
        float width = (float)(xmax - xmin);
        float height = (float)(ymax - ymin);
        float x = (float)xmin + width/2;
        float y = (float)ymin + height/2;

        return new Rect(x * photoResolution.x, y * photoResolution.y, width*photoResolution.x, height*photoResolution.y);
    }
}

[System.Serializable]
public class Progress
{
    public int done;
    public int images;
    public int models;
    public int predictions;
}

[System.Serializable]
public class JSONData
{
    public List<Datum> data = new List<Datum>();
    public List<Model> models = new List<Model>();
    public Progress progress;
    public string status;
    public string tid;
}

[System.Serializable]
public class UniquePart
{
    public string name;
    public int quantity;
}
