/*
 * Shows a scenario image on a RawImage that starts hidden. A null texture clears and hides the
 * image. Any other texture is shown, marked in TextureresourceManager, and faded in over the given
 * time with iTween. The scenario text is cleared and hidden during the fade and made visible again
 * when the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Layer : MonoBehaviour {

  private RawImage m_rawImage;

  // -------------------------------------

  private void Awake ()
  {
    m_rawImage = GetComponent<RawImage>();
    // Setting this tag is what lets CommandUpdateImage find the layer with FindGameObjectsWithTag.
    gameObject.tag = "Layer";
    m_rawImage.enabled = false;
  }
  
  public void UpdateTexture(Texture texture, float time)
  {
    // Clearing the image skips the fade, so the text's visibility is left unchanged.
    if(texture == null)
    {
      m_rawImage.enabled = false;
      m_rawImage.texture = null;
    }
    else
    {
      m_rawImage.texture = texture;
      m_rawImage.enabled = true;
      SingletonMonoBehaviour<TextureresourceManager>.Instance.Mark(texture.name);
      FadeInTexture(time);
    }

  }

  private void FadeInTexture(float time)
  {
    Debug.Log ("FadeInTexture");
    m_rawImage.color = new Color(255, 255, 255, 0);
    SingletonMonoBehaviour<TextControllManager>.Instance.UnvisibleText();
    SingletonMonoBehaviour<TextControllManager>.Instance.ClearText();
    // iTween calls SetValue and OnCompleteFadeIn by name on this object, so renaming those methods
    // breaks the fade and leaves the text hidden.
    iTween.ValueTo(m_rawImage.gameObject, iTween.Hash(
                     "from", 0.0f, "to", 1.0f, "time", time, 
                     "onupdate", "SetValue", "onupdatetarget", gameObject,
                     "oncomplete", "OnCompleteFadeIn"));
  }

  private void SetValue(float alpha)
  {
    m_rawImage.color = new Color(255f, 255f, 250f, alpha);
  }

  private void OnCompleteFadeIn()
  {
    SingletonMonoBehaviour<TextControllManager>.Instance.VisibleText();
  }
}
