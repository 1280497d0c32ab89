using UnityEngine;
using System;

public enum ItemState
{
    Option,
    Answer
}

/// <summary>
/// One answer slot on the board: its drop target and the emoji placed in it (null while empty).
/// </summary>
[Serializable]
public class AnswerBlock
{
    public ItemEmoji item;
    public Transform blockTrans;
}
