/*
 * Shows one cross-promotion ad at a time in a strip across the top of the screen. It uses a lazily
 * created board object and a dedicated orthographic camera, and both are placed on the "CrossAd"
 * layer. Show hands an AdItem to the board, which reuses an earlier item with the same bundle
 * name. In LOOP mode the board slides down from above the strip, and when the slide ends the item
 * plays and a show event is sent. Hide slides the board back up and stops the item, and in LOOP
 * mode it schedules a request for the next ad. The tween calls back into this class by method
 * name, and the static camera and mode are shared by all these steps.
 */
using System.Collections.Generic;

namespace SyreVik.CrossPromotion
{

    using UnityEngine;
    using SyreVik.Util.Animation;
    using SyreVik.Util;

    public class UIAdBoard : MonoBehaviour
    {
        /// <summary>
        /// LOOP shows the item with a slide and the close button, and requests another ad after
        /// each hide; STOP leaves the item and button inactive and requests nothing further.
        /// </summary>
        public enum DisplayMode
        {
            LOOP,
            STOP
        }
        
        private const string AD_LAYER_NAME = "CrossAd";
        internal const float AD_WIDTH = 6.4f;
        internal const float AD_HEIGHT = 1.5f;
        
        private static UIAdBoard _instance;

        /// <summary>
        /// The first access builds the board at the origin and the ad camera, and every later
        /// access returns that same board.
        /// </summary>
        public static UIAdBoard Instance
        {
            get
            { 
                if ( _instance == null )
                {
                    GameObject obj = new GameObject( "UIAdBoard" );
                    obj.layer = LayerMask.NameToLayer( AD_LAYER_NAME );
                    _instance = obj.AddComponent<UIAdBoard>();
                    _instance.RecordOriginPosition();
                    
                    GameObject camObj = new GameObject( "CrossAdCamera" );
                    Camera adCam = camObj.AddComponent<Camera>();
                    adCam.gameObject.transform.parent = null;
                    Vector3 pos = Vector3.zero;
                    pos.z = -1000;
                    adCam.gameObject.transform.localPosition = pos;
                    // Clearing only depth lets the strip draw over what the other cameras already
                    // rendered.
                    adCam.clearFlags = CameraClearFlags.Depth;
                    adCam.orthographic = true;
                    // A half-height of 0.75 gives a visible height of 1.5 units, which matches
                    // AD_HEIGHT, so an ad at the board's origin fills the strip vertically.
                    adCam.orthographicSize = 0.75f;
                    // The viewport runs from 0.87 to 1.0 of the screen height, which is the top
                    // 13% across the full width.
                    adCam.rect = new Rect( 0 , 0.87f , 1 , 0.13f );
                    adCam.gameObject.layer = LayerMask.NameToLayer( AD_LAYER_NAME );
                    // The camera renders only the ad layer, and the other cameras are left
                    // unchanged.
                    adCam.cullingMask = 1 << adCam.gameObject.layer;
                    // This must be assigned before CreateCloseButton, which passes the static
                    // camera to the button's Init.
                    _adCamera = adCam;
                    _instance.CreateCloseButton( _adCamera);
                }
            
                return _instance;
            }
        }

     
        private Dictionary<string , AdItem> _adItems = new Dictionary<string, AdItem>();

        private AdCloseButton _closeButton;

        private AdItem _currentAdItem;
        private Vector3 _originPos;
        private static Camera _adCamera;
        /// <summary>
        /// The field is never set explicitly until SetDisplayMode, so it starts as the enum's first
        /// value, LOOP.
        /// </summary>
        private static DisplayMode sCurrentMode;

        public static void Show( AdItem inAdItem )
        {
            Instance.Play( inAdItem );
        }

        public static void Hide()
        {
            Instance.HideBoard();
        }

        public static void SetDisplayMode( DisplayMode mode )
        {
            sCurrentMode = mode;
        }

        private void CreateCloseButton( Camera inTargetCamera )
        {
            if ( _closeButton == null )
            {
                // The close button prefab is loaded from Resources and parented under the board,
                // so it moves with every slide.
                GameObject go = ( GameObject ) Instantiate ( Resources.Load ( "UIPrefabs/AdCloseButton" ) );
                go.transform.parent=(this.transform);
                go.transform.localPosition = ( Vector3.zero );
                _closeButton = go.GetComponent<AdCloseButton>();
                _closeButton.OnCloseTappedCB += OnCloseButtonTapped;
                
                // A z of -2 puts the button nearer the camera (which sits at z -1000) than the ad
                // items at z 0, so it draws in front.
                Vector3 crossPos = new Vector3 ( 0 , 0  );
                crossPos.z = -2;
                _closeButton.transform.localPosition=( crossPos );
                // The button stays hidden until Play activates it in LOOP mode.
                _closeButton.gameObject.SetActive(false);
                _closeButton.Init(_adCamera , AD_LAYER_NAME);
            }
        }
        
        void OnCloseButtonTapped()
        {
            Debug.Log("OnCloseButtonTapped");
            HideBoard();
        }

        /// <summary>
        /// Does nothing when no item is showing or the board is already sliding out, so repeated
        /// hides neither restart the slide nor queue extra requests.
        /// </summary>
        private void HideBoard()
        {
            TweenPosition slide = GetComponent<TweenPosition>();
            if ( _currentAdItem == null || ( slide != null && slide.enabled && slide.callWhenFinished == "OnSlideOutToTopEnd" ) )
                return;
            Vector3 showPos = _originPos;
            Vector3 toPos = showPos;
            // For example, with the origin at 0 the target y is 2.0; the camera sees y from -0.75
            // to 0.75, so a 1.5-unit ad centred at 2.0 spans 1.25 to 2.75 and is fully out of
            // view.
            toPos.y = AD_HEIGHT + 0.5f;

            Slide( showPos , toPos , 1f , "OnSlideOutToTopEnd" );
            // The item stops at once, while the board is still sliding out.
            _currentAdItem.Stop();

            if ( sCurrentMode == DisplayMode.LOOP )
            {
                // The follow-up request runs on this object's AlarmTimer after
                // RequestNextInterval.
                AlarmTimer.GetTimer( gameObject ).StartTimer( CrossPromotionSettings.RequestNextInterval, delegate()
                {
                    StartCoroutine( WelviraCrossPromotion.RequestNextAd() );
                } );
            }
        }

        void OnSlideOutToTopEnd()
        {
            // Clearing the current item makes later HideBoard calls return at once, until Play
            // sets a new item.
            _currentAdItem.gameObject.SetActive( false );
            _currentAdItem = null;
        }

        private void RecordOriginPosition()
        {

            _originPos = gameObject.transform.localPosition;
        }

        private void Play( AdItem inAdItem )
        {
            // Items are cached by bundle name, so showing the same ad again reuses the first
            // instance.
            var sameItem = GetItem( inAdItem.Data.BundleName );
            if ( sameItem == null )
            {
                inAdItem.gameObject.SetActive( true );
                inAdItem.gameObject.transform.parent = transform;
                inAdItem.gameObject.transform.localPosition = Vector3.zero;

                _currentAdItem = inAdItem;
                AddItem( inAdItem.Data.BundleName , _currentAdItem );
                // This sets every descendant of the board, including the close button, to the ad
                // layer so the ad camera draws them.
                ChangeLayersRecursively( transform );
            }
            else
            {
                // The incoming duplicate object is destroyed, and the cached one is shown in its
                // place.
                DestroyObject( inAdItem.gameObject );
                sameItem.gameObject.SetActive( true );
                _currentAdItem = sameItem;
            }

            bool loop = ( sCurrentMode == DisplayMode.LOOP );

            if ( _closeButton != null )
            {
                _closeButton.gameObject.SetActive( loop );
            }

            // In STOP mode the item stays inactive and no slide starts, so nothing appears.
            _currentAdItem.gameObject.SetActive( loop );
            _currentAdItem.Init( _adCamera, AD_LAYER_NAME);

            if ( loop )
            {
                Vector3 hidePos = _originPos;
                hidePos.y = AD_HEIGHT + 0.5f;
                // The board slides from the hidden y (AD_HEIGHT + 0.5) down to its origin over one
                // second.
                Slide( hidePos , _originPos , 1f , "OnSlideInFromTopEnd" );
            }
            
        }

        private void Slide( Vector3 from , Vector3 to , float duration , string callWhenFinished )
        {
            // Jumping to the start first makes the tween begin from that point, wherever the board
            // currently is.
            gameObject.transform.localPosition = ( from );
            
            TweenPosition tweenPos = TweenPosition.Begin( gameObject, duration , to );
            tweenPos.eventReceiver = ( gameObject );
            tweenPos.callWhenFinished = callWhenFinished;
        }

        void OnSlideInFromTopEnd()
        {
            // The ad starts playing only after the slide-in finishes.
            _currentAdItem.Play();
            WelviraCrossPromotion.SendCrossShow( new CrossEvent( CrossPromotionSettings.AppName ,
                _currentAdItem.Data.BundleName , "" + _currentAdItem.Data.Order ) );
        }

        private void AddItem( string bundleName , AdItem adItem )
        {
            // A duplicate key is ignored, so the first item stored under a bundle name is kept.
            if ( !_adItems.ContainsKey( bundleName ) )
                _adItems.Add( bundleName , adItem );
        }

        private AdItem GetItem( string bundleName )
        {
            AdItem item = null;
            _adItems.TryGetValue( bundleName , out item);
            return item;
        }

        /// <summary>
        /// Only descendants change layer, not the transform that is passed in.
        /// </summary>
        private  void ChangeLayersRecursively( Transform trans)
        {
            foreach ( Transform child in trans )
                {
                    child.gameObject.layer = LayerMask.NameToLayer( AD_LAYER_NAME );
                    ChangeLayersRecursively( child );
                }
        }
    }
	
}
