/*
 * Animated character that, when shown, places itself left of, at, or right of the centre of the
 * visible place content.
 */
using UnityEngine;
using UnityEngine.UI;

public class TachieMob : MobObjectAnime {

    protected TachiePosition position;

    public void SetKey( UnityEngine.Object obj , TachiePosition pos ) {
        Debug.Log( "  Tachie::SetKey" );
        this.position = pos;
        // Null cannot convert to TachiePosition, so this calls the base SetKey; the position is
        // stored first but is applied only later by VisibleOn.
        SetKey(obj, null);
    }

    // 出現
    public override void VisibleOn() {
        SetPosition();
        base.VisibleOn();
    }

    private void SetPosition(){
        RectTransform rect = GetComponent<RectTransform>();
        float xpos = SingletonMonoBehaviour<PlaceManager>.Instance.GetPlaceContentXpos();
        switch( position ) {
            case TachiePosition.LEFT:
                // With a content x of 300, LEFT gives -400, CENTER gives -300 and RIGHT gives
                // -200; y is kept.
                rect.anchoredPosition = new Vector2(-xpos -100 , rect.anchoredPosition.y);
                break;
            case TachiePosition.CENTER:
                rect.anchoredPosition = new Vector2(-xpos , rect.anchoredPosition.y);
                break;
            case TachiePosition.RIGHT:
                rect.anchoredPosition = new Vector2(-xpos + 100 , rect.anchoredPosition.y);
                break;
        }
    }
}
