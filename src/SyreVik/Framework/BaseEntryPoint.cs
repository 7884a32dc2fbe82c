/*
 * Base component for a scene's entry object. On Awake it becomes the single target of
 * EntryPointHelper events, and on destroy it clears that target only if it is still the current
 * one. HandleEvent routes events to virtual hooks. By default the scene hooks load the scene named
 * in the event data, either at once or through a coroutine that reports progress from 1 to 100 one
 * step per frame before activating the scene.
 */
namespace SyreVik.Framework
{

    using UnityEngine;

	public class BaseEntryPoint : MonoBehaviour
	{
		protected string mNextScene = "";

		void Awake()
		{
			// EntryPoint會在遊戲開始的時候 instance 一個。
			// 用萃取出來的方式，會抓不到目前正在使用的 entry
			EntryPointHelper.SetCurrentEntry( this );
			
			OnAwake();
		}

		protected virtual void OnAwake()
		{
			
		}

		void OnDestroy()
		{
			// Clearing the entry on destroy means events sent between scenes are dropped. A new
			// scene's entry that woke before this OnDestroy stays.
			if ( EntryPointHelper.CurrentEntry == this )
				EntryPointHelper.SetCurrentEntry( null );
			OnAfterDestroy();
		}

		protected virtual void OnAfterDestroy()
		{
			
		}
		
		/// <summary>
		/// Event values without a case are ignored.
		/// </summary>
		public void HandleEvent( EntryEvent eventEnum , object data )
		{
			switch ( eventEnum )
			{
				case EntryEvent.UI_GO_NEXT_SCENE:
					OnUIGoNextSceneEventReceived( data , false );
					break;
				
				case EntryEvent.UI_GO_NEXT_SCENE_ASYNC:
					OnUIGoNextSceneEventReceived( data , true );
					break;
				
				case EntryEvent.UI_SHOW_TRANSITION:
					OnUIShowTransition( data );
					break;
			}
		}

		private void OnUIGoNextSceneEventReceived( object data ,bool isAsync )
		{
			// The data must be a string, or the cast throws. The name is stored because the GoNext
			// methods take no argument.
			mNextScene = (string)data;
			if ( isAsync )
				OnGoToNextSceneAsync( mNextScene );
			else
				OnGoToNextScene( mNextScene );
		}

		private void OnUIShowTransition( object data )
		{
			OnShowTransition( (ShowTransitionData)data );
		}

		protected virtual void OnGoToNextScene( string nextScene )
		{
			GoNextScene();
		}

		protected virtual void OnGoToNextSceneAsync( string nextScene )
		{
			GoNextSceneAsync();
		}

		protected virtual void OnShowTransition( ShowTransitionData inData )
		{
			
		}
		
		protected virtual  void GoNextScene()
		{
			// An empty scene name loads nothing.
			if ( !mNextScene.Equals( "" ) )
			{
				Debug.Log( "SceneManager.LoadScene(" + mNextScene + ")" );
				UnityEngine.SceneManagement.SceneManager.LoadScene( mNextScene );
			}
		}

		protected virtual void GoNextSceneAsync()
		{
			if ( !mNextScene.Equals( "" ) )
			{
				Debug.Log( "SceneManager.LoadSceneAsync(" + mNextScene + ")" );
				StartCoroutine( StartLoading( mNextScene ) );
			}
		}

		protected virtual void OnLoadSceneProgress( int inProgress )
		{
			Debug.Log( string.Format( "Load Scene {0}%" , inProgress ) );
		}
		
		private System.Collections.IEnumerator StartLoading( string inSceneName )
		{
			AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(inSceneName);
			int displayProgress = 0;
			int toProgress = 0;
			// While activation is held, Unity stops the reported progress at 0.9, which is why the
			// loop below ends there.
			op.allowSceneActivation = false;
			
			while ( op.progress < 0.9f )
			{
				// For example, progress 0.45 gives 45, and the counter reports 1 through 45 one
				// per frame, so the display never jumps.
				toProgress = (int)(op.progress * 100);
				while ( displayProgress < toProgress )
				{
					OnLoadSceneProgress( ++displayProgress );
					yield return new WaitForEndOfFrame();
				}
				yield return null;
			}

			// Past 0.9 the target becomes 100, and the remaining steps are reported before the
			// scene is allowed to activate.
			toProgress = 100;
			while ( displayProgress < toProgress )
			{
				OnLoadSceneProgress( ++displayProgress );
				yield return new WaitForEndOfFrame();
			}
			
			op.allowSceneActivation = true;
		}
	}

}
