/*
 * A sliced sprite whose type always reports Tiled, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
    public override UISprite.Type type
    {
        get
        {
            return UISprite.Type.Tiled;
        }
    }
}
