/*
 * Sliced sprite that always reports Tiled as its type, even in edit mode.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
    public override Type type { get { return Type.Tiled; } }
}
