/*
 * Small enums for UI layout and playback options: line-height and cursor directions, depth layers,
 * asset bundle names, and how frame animations loop and end.
 */
using UnityEngine;

public enum LineHeightDirection
    {
        Top,
        Down        
    }

public enum CursorDirection
    {
        Down,
        Up,
        Left,
        Right,
        LeftDown
    }


public enum Depth
    {
        Down,
        Mid,
        Top,
    }

public enum AssetBundleNames
    {
        gamedatas,
        textures,
        prefabs,
        sounds,
        others,
    }

public enum PlayFrameType
    {
        Forward,
        PingPong,
    }

public enum PlayFrameEndType
    {
        None,
        Disable,
        Destroy,
    }
