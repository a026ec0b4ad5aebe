/*
 * Plain holder pairing a message string with a status string.
 */
using UnityEngine;

public class MessageResult
{
    public string message;
    public string status;
}
