using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Sepia Tone")]
public class SepiaToneEffect : ImageEffectBase {
  // Called by the camera to apply the image effect

  void OnRenderImage (RenderTexture source, RenderTexture destination) {
    // No parameters: everything comes from the shader itself.
    Graphics.Blit (source, destination, material);
  }

}
