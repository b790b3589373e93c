/*
 * Holds the string lists TextWriter shares: queued messages, staged pages, the current message's
 * pages and box lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextWriterData : MonoBehaviour
{
    public List<string> Messages = new List<string>();
    public List<string> LinesInBox = new List<string>();
    public List<string> CurrentMessage = new List<string>();
    public List<string> ProcessedText = new List<string>();
}
