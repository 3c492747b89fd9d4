/*
 * Applies a gamma curve to the camera image by filling a 256-wide lookup texture and blitting the
 * source through the correction shader, with that texture bound as _RgbTex. The table is built on
 * the first rendered frame after Start, or when UpdateTextures or UpdateParameters is called, so a
 * changed gammaCorrection needs one of those calls to show.
 */
using UnityEngine;

public class PostEffect_Gamma : PostEffectBase {
    private Material ccMaterial;
    private Texture2D rgbChannelTex;

    public Shader simpleColorCorrectionCurvesShader;

    public float gammaCorrection = 1;

    private bool updateTexturesOnStartup = true;

    public void Start ()
    {
        updateTexturesOnStartup = true;
    }

    public void CreateMaterials ()
    {
        ccMaterial = CheckShaderAndCreateMaterial(simpleColorCorrectionCurvesShader, ccMaterial);

        // The texture is created once and then reused; later calls only refresh its flags.
        if (!rgbChannelTex)
            rgbChannelTex = new Texture2D(256, 4, TextureFormat.ARGB32, false);

        rgbChannelTex.hideFlags = HideFlags.DontSave;
        rgbChannelTex.wrapMode = TextureWrapMode.Clamp;
    }

    public void UpdateParameters ()
    {
        CreateMaterials();
        // The exponent is 1/2^gammaCorrection: 0 gives 1 (no change), and 1 gives 0.5, so an input
        // of 0.25 becomes 0.5 and the image brightens.
        float exp = 1.0f / Mathf.Pow(2f, gammaCorrection);
        for(float zeroToOne = 0f; zeroToOne <= 1f; zeroToOne += 1f / 255f)
        {
            float value = Mathf.Pow(zeroToOne, exp);
            // Column for this sample; rows 0–2, one per colour channel, get the same value.
            int pix256 = Mathf.FloorToInt(zeroToOne * 255);
            Color myPixel = new Color(value, value, value);
            rgbChannelTex.SetPixel(pix256, 0, myPixel);
            rgbChannelTex.SetPixel(pix256, 1, myPixel);
            rgbChannelTex.SetPixel(pix256, 2, myPixel);
        }
        // Uploads the pixels set above, which the shader does not see until this is called.
        rgbChannelTex.Apply();
    }

    public void UpdateTextures ()
    {
        UpdateParameters();
    }

    // Called by camera to apply image effect
    public void OnRenderImage (RenderTexture source, RenderTexture destination) {
        CreateMaterials ();

        if (updateTexturesOnStartup) {
            UpdateParameters();
            updateTexturesOnStartup = false;
        }

		var renderTarget = destination;

        ccMaterial.SetTexture ("_RgbTex", rgbChannelTex);
		Graphics.Blit (source, renderTarget, ccMaterial);
    }
}
