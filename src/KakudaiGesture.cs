/*
 * Drives a two-page horizontal scroller. A pan drags the content between x=0 and x=-640, and a
 * flick or release snaps it to a page with a short tween. Each page change fires a "page1" or
 * "page2" trigger on the carousel. The gesture handlers are attached only by EnableGesture and
 * removed by DisableGesture.
 */
using UnityEngine;
using TouchScript;
using TouchScript.Gestures;
using System;

public class KakudaiGesture : MonoBehaviour {

    public RectTransform content;
    public Carousel carousel;

    /// <summary>
    /// Page 1 sits at maxPosX (0) and page 2 at minPosX (-640); both the drag clamp and the snap
    /// targets use these values.
    /// </summary>
    private float minPosX = -640;

    /// <summary>
    /// Starts at 0, so a first change to page 0 does not fire the carousel trigger.
    /// </summary>
    int currentPage = 0;

    float contentXpos = 0;
    float maxPosX = 0;

    Vector2[] pagePosition;


    void Start() {
        // Built in Start, so changePage and changePageWithNoTween need Start to have run.
        pagePosition = new Vector2[2];

        pagePosition[0] = new Vector2(maxPosX , 0);
        pagePosition[1] = new Vector2(minPosX , 0);
    }

    // Update is called once per frame
    void Update () {
    
    }

    void OnEnable() {
    }

    void OnDisable() {
    }

    // 作品画面から戻ったときのHack
    public void EnableGesture() {
        // Each call adds another subscription, so calls should be paired with DisableGesture or
        // the handlers will run more than once per gesture.
        Debug.Log( "<color=blue>KakudaiGesture::EnableGesture</color>" );
        this.GetComponent<PanGesture>().Panned += HandleDragged;
        this.GetComponent<FlickGesture>().Flicked += HandleFlicked;
        this.GetComponent<ReleaseGesture>().Released += HandleReleased;
    }

    public void DisableGesture() {
        Debug.Log( "<color=blue>KakudaiGesture::DisableGesture</color>" );
        this.GetComponent<PanGesture>().Panned -= HandleDragged;
        this.GetComponent<FlickGesture>().Flicked -= HandleFlicked;
        this.GetComponent<ReleaseGesture>().Released -= HandleReleased;
    }

    void HandleFlicked( object sender , EventArgs e ) {

        Debug.Log( "<color=blue>⊂(´・ω・`)⊃ Flick!</color>" );

        // Tells the release that follows not to snap a second time.
        flicked = true;
 
        FlickGesture g = sender as FlickGesture;
        // A negative x (finger moving left) shows page 2; zero or positive x shows page 1.
        if (g.ScreenFlickVector.x < 0) {
            //leftFlick
            changePage(1);
        } else {
            //rightFlick
            changePage(0);
        }
    }

    void HandleReleased( object sender , EventArgs e ) {
        Debug.Log( "<color=blue>⊂(´・ω・`)⊃ HandleReleased!</color>" );


        if (flicked) {
            flicked = false;
            return;
        }

        // Snaps to the nearer page, with -320 as the halfway point: a release at x=-400 goes to
        // page 2, and one at -200 goes to page 1.
        if (this.content.anchoredPosition.x >= -320 ) {
            changePage(0);
        } else if (this.content.anchoredPosition.x < -320) {
            changePage(1);
        }
    }


    public void HandleDragged( object sender , System.EventArgs e ) {

        Debug.Log( "<color=blue>⊂(´・ω・`)⊃ HandleDragged!</color>" );

        SingletonMonoBehaviour<MessageManager>.Instance.HideMessage();

        PanGesture g = sender as PanGesture;
        Vector3 delta = g.LocalDeltaPosition;


        Debug.Log( "<color=blue>⊂(´・ω・`)⊃ HandleDragged!</color>" + delta );


        // With x at -600 and a delta of -100, the sum of -700 is clamped to -640.
        contentXpos = content.anchoredPosition.x;
        contentXpos += delta.x;

        if (contentXpos > maxPosX) contentXpos = maxPosX;
        if (contentXpos < minPosX) contentXpos = minPosX;

        content.anchoredPosition = new Vector2(contentXpos , 0);
    }

    /// <summary>
    /// Set by a flick and cleared by the next release.
    /// </summary>
    private bool flicked = false;

    void DoMove( Vector3 delta ) {
        Debug.Log( "DoMove()" );
    }

    public void changePage( int num ) {
        Debug.Log( "changePage() >> " + num );
        // The tween runs even when the page is unchanged, so a partial drag springs back into
        // place.
        ChangePageTween(num);

        if (currentPage == num) return;
        if (num == 0) {
            carousel.SetTrigger("page1");
        } else {
            carousel.SetTrigger("page2");
        }
        currentPage = num;
    }

    public void changePageWithNoTween( int num ) {
        Debug.Log( "changePageWithNoTween() >> " + num );
        content.anchoredPosition = pagePosition[num];

        if (currentPage == num) return;
        if (num == 0) {
            carousel.SetTrigger("page1");
        } else {
            carousel.SetTrigger("page2");
        }
        currentPage = num;
    }


    /// <summary>
    /// Tweens over 0.2 s; iTween calls SetValue by name with each interpolated position.
    /// </summary>
    void ChangePageTween( int num ) {
        iTween.ValueTo(this.content.gameObject, iTween.Hash(
          "from", content.anchoredPosition,
            "to", pagePosition[num],
          "time", 0.2f,
          "onupdate", "SetValue",
          "onupdatetarget", this.gameObject
        ));
    }

    void SetValue( Vector2 position ) {
        content.anchoredPosition = position;
    }
}
