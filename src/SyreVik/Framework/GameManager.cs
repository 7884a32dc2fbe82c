/*
 * A persistent singleton that keeps framework components as its children and runs a string-keyed
 * event bus. Each receiver registers one callback per event. SendMessage queues a message that is
 * delivered in LateUpdate, while SendMessageImmediately calls receivers at once. Update turns each
 * Escape press into the Android back event through the queued path.
 */
namespace SyreVik.Framework
{

    using UnityEngine;
	using System.Collections.Generic;

	public class GameManager : MonoBehaviour
	{
		public delegate void EventCallback( object data );

		/// <summary>
		/// Once the application is quitting, Instance returns null instead of building a new object
		/// when none exists.
		/// </summary>
		public static bool IsQuit = false;

		private static GameManager sInstance;
		public static GameManager Instance
		{
			get
			{ 
				if ( sInstance == null && !IsQuit )
				{
					GameObject obj = new GameObject( "GameManager" );
					sInstance = obj.AddComponent<GameManager>();
				}

				return sInstance;
			}
		}
		
		private List<GameFramework> mFrameworks = new List<GameFramework>();
		private Dictionary< string , Dictionary<MonoBehaviour , EventCallback> > mEventCallbacks =
			new Dictionary<string, Dictionary<MonoBehaviour, EventCallback>>();
		
		private Queue<Message> mMessageQueue = new Queue<Message>();
		
		void Awake()
		{
			// A second manager destroys its own object, so the first instance stays the only one.
			if (sInstance != null && sInstance != this) 
			{ 
				Destroy(gameObject); 
				return;
			} 
			
			sInstance = this; 
			DontDestroyOnLoad(gameObject);
			
			Random.seed = Random.Range( 0 , int.MaxValue );
		}

		void OnApplicationQuit()
		{
			IsQuit = true;
		}
		
		void Update()
		{
			// For Android Back Key
			if ( Input.GetKeyDown( KeyCode.Escape ) )
			{
				SendMessage( GameEvent.ANDROID_BACK_BUTTON_PRESSED );
			}
		}

		/// <summary>
		/// 取得指定型別的 Framework。 
		/// 若在 scene 中不存在對應的 Framework，將會自動建立一個並回傳。
		/// </summary>
		public static T GetFramework<T>() where T : GameFramework
		{
			// Matching is by exact type, so a subclass of T does not count, and a missing
			// framework is created instead.
			foreach ( GameFramework framework in Instance.mFrameworks )
			{
				if ( framework.GetType().Equals( typeof( T ) ) )
				{
					return (T)framework;
				}
			}
			
			Debug.Log( "Framework not found: " + typeof( T ) );			
			return Instance.AddFramework<T>();
		}
		
		public T AddFramework<T>( ) where T : GameFramework
		{
			foreach ( GameFramework framework in mFrameworks )
			{
				if ( framework.GetType().Equals ( typeof( T ) ) )
				{
					Debug.LogWarning( "Framework has already been added: " + typeof(T) );					
					return ( T )framework;
				}
			}

			GameObject obj = new GameObject( "Framework" );
			// As a child of the manager, the framework survives scene loads together with it.
			obj.transform.parent = transform;
			GameFramework component = obj.AddComponent<T>();
			
			mFrameworks.Add( component );
			obj.name = mFrameworks[mFrameworks.Count - 1].GetType ().ToString ();
			
			return (T)component;
		}
	
		public void RegisterEvent( string gameEvent , MonoBehaviour receiver , EventCallback callback )
		{
			Dictionary<MonoBehaviour , EventCallback> callbacks = null;
			if ( mEventCallbacks.TryGetValue( gameEvent , out callbacks ) )
			{
				if ( callbacks.ContainsKey( receiver ) )
				{
					// Callback registion overwritten.
					Debug.LogWarning( "Callback registration duplicated (" + receiver.name + ":" + gameEvent + ")" );
				}
				
				// A second registration by the same receiver replaces its earlier callback.
				callbacks[receiver] = callback;
				return;
			}
			
			callbacks = new Dictionary<MonoBehaviour, EventCallback>();
			callbacks[ receiver ] = callback;
			mEventCallbacks[ gameEvent ] = callbacks;
		}

	    public void UnRegisterEvent( string gameEvent , MonoBehaviour receiver )
		{
			if ( mEventCallbacks.ContainsKey( gameEvent ) )
			{
				// Removing leaves the event's dictionary in place, even when it is empty. An
				// absent receiver or event is ignored.
				mEventCallbacks[gameEvent].Remove( receiver );
			}
		}

		public void SendMessage( string gameEvent )
		{
			SendMessage( gameEvent , null );
		}
		
	
		/// <summary>
		/// 訊息將在當 frame 末端進行全域廣播。
		/// </summary>
		public void SendMessage( string gameEvent , object data )
		{
			Dictionary<MonoBehaviour , EventCallback> callbacks = null;
			// An event with no dictionary at send time is dropped. Otherwise the message keeps the
			// live dictionary rather than a copy, so changes to receivers before LateUpdate change
			// who gets it.
			if ( mEventCallbacks.TryGetValue( gameEvent , out callbacks ) )
			{
				Message message = new Message( gameEvent , callbacks , data );
				mMessageQueue.Enqueue( message );
			}
		}

		public void SendMessageImmediately( string gameEvent )
		{
			SendMessageImmediately( gameEvent , null );
		}
		
		/// <summary>
		/// 訊息將立即全域廣播。
		/// </summary>
		public void SendMessageImmediately( string gameEvent , object data )
		{
			Dictionary<MonoBehaviour,EventCallback> callbacks = null;
			if ( mEventCallbacks.TryGetValue( gameEvent , out callbacks ) )
			{
				// A copy, so a callback may register or unregister receivers of this event.
				foreach ( KeyValuePair<MonoBehaviour, EventCallback> pair in new List<KeyValuePair<MonoBehaviour, EventCallback>>( callbacks ) )
				{
					// Unity's null check catches destroyed receivers; they are logged and skipped
					// but stay registered.
					if ( pair.Key == null )
					{
						Debug.LogError( string.Format ("Send event failed {0}: event receiver may have already been destroyed." , gameEvent ) );
					}
					else
					{
						pair.Value.Invoke( data );
					}
				}
			}
		}

		void LateUpdate()
		{
			ProcessMessageQueue();
		}
		
		void ProcessMessageQueue()
		{
			// The count is checked on every pass, so messages sent by callbacks during the drain
			// are delivered in the same LateUpdate.
			while ( mMessageQueue.Count > 0 )
			{
				Message message = mMessageQueue.Dequeue();
				
				// A copy taken at delivery, so a callback may register or unregister receivers of this
				// event.
				foreach ( KeyValuePair<MonoBehaviour,EventCallback> pair in new List<KeyValuePair<MonoBehaviour,EventCallback>>( message.Callbacks ) )
				{
					if ( pair.Key == null )
					{
						Debug.LogError( string.Format ("Send event failed {0}: event receiver may have already been destroyed." , message.ReceivedEvent ) );
					}
					else
					{
						pair.Value.Invoke( message.Data );
					}
				}
			}
		}
	
		/// <summary>
		/// Holds one queued broadcast: the event name, its receiver dictionary, and the payload.
		/// </summary>
		private class Message
		{
			public string ReceivedEvent { get; private set; }
			public Dictionary<MonoBehaviour , EventCallback> Callbacks{ get; private set; }
			public object Data { get; private set; }
			
			public Message( string gameEvent , Dictionary<MonoBehaviour , EventCallback> callbacks ,  object data )
			{
				ReceivedEvent = gameEvent;
				Callbacks = callbacks;
				Data = data;
			}
		}
	}
}
