/*
 * Stores system chat lines with a fixed prefix and, on every call, rewrites the label from all
 * stored lines joined by newlines.
 */
using UnityEngine;
using System.Collections.Generic;

public class gChat : MonoBehaviour
{
    public static gChat GetInst = null;

    public UILabel chatLabel;
    public List<string> chatList = new List<string>();

    void Awake()
    {
        GetInst = this;
    }

    public void Send_system(string value)
    {
        chatList.Add("[시스템] " + value);
        chatLabel.text = string.Join("\n", chatList.ToArray());
    }
}
