/*
 * Serializable holder for an image's md5sum, mtime, size and url values.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ImageData
{
    public string md5sum;
    public double mtime;
    public int size;
    public string url;
}
