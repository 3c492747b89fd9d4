/*
 * Animates a material through a grid of _uvTieX by _uvTieY frames on one texture by changing its
 * offset and scale at _fps frames per second. Frames run over the whole sheet, or over one of
 * frameRanges picked at random, and playType decides what happens after the last frame.
 */
using System;
using UnityEngine;


public class SpriteSheet : MonoBehaviour
{
    public int _uvTieX = 1;
    public int _uvTieY = 1;
    public int _fps = 10;

    private Vector2 size;
    private float frameCur;
    private int framePrev = -1;
    private int frameFirst;
    private int frameLast;
    public SpritePlayType playType;
    public FrameRange[] frameRanges;

    private Material mat;

    void Start()
    {
        size = new Vector2(1.0F / _uvTieX, 1.0F / _uvTieY);
        if (renderer == null)
        {
            enabled = false;
        }
        else
        {
            mat = renderer.material;
        }
        if (frameRanges.Length == 0)
        {
            frameFirst = 0;
            frameLast = _uvTieX * _uvTieY - 1;
        }
        else
        {
            SelectFrameRange();
        }
        frameCur = frameFirst;
    }

	void SelectFrameRange()
	{
        FrameRange fr = frameRanges[Rnd.Range(0, frameRanges.Length)];
        frameFirst = fr.first;
        frameLast = fr.last;
    }

    void Update()
    {
        frameCur += Time.deltaTime * _fps;
        // The material is only touched when the whole frame number changes.
        int frameAbs = Mathf.FloorToInt(frameCur);
        if (frameAbs != framePrev)
        {
            if (frameAbs > frameLast)
            {
                switch (playType)
                {
                case SpritePlayType.looping:
                    // Wraps but keeps the fraction: with frames 0..7, frameCur 8.3 becomes 0.3.
                    frameCur = frameFirst + (frameCur - frameFirst) % (frameLast + 1 - frameFirst);
                    break;
                case SpritePlayType.looping_random:
                    SelectFrameRange();
                    frameCur = frameFirst;
                    break;
                case SpritePlayType.clamp:
                    frameCur = frameLast;
                    break;
                case SpritePlayType.once:
                    frameCur = frameFirst;
                    // Removing the renderer and disabling the component ends the animation for
                    // good.
                    Destroy(renderer);
                    enabled = false;
                    break;
                }
                frameAbs = (int)frameCur;
            }

            // Frames run left to right, then top to bottom, while UV origin is bottom-left; in a
            // 4x2 sheet, frame 5 is column 1, row 1, giving offset (0.25, 0).
            int col = frameAbs % _uvTieX;
            int row = frameAbs / _uvTieX;

            Vector2 frame = new Vector2(col * size.x,
                1.0F - size.y - row * size.y);

            mat.SetTextureOffset("_MainTex", frame);
            mat.SetTextureScale("_MainTex", size);

            framePrev = frameAbs;
        }
    }
}

[Serializable]
public class FrameRange
{
    /// <summary>
    /// Inclusive frame indices into the sheet.
    /// </summary>
    public int first, last;
}
