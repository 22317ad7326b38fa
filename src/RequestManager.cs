/*
 * Logs the player into Facebook, loads their name, up to 100 friends and profile picture, then
 * fetches pending app requests and sorts their senders into four friend lists by matching each
 * message against localized texts. GetInstance builds the singleton from a Resources prefab and
 * loads those texts; FBInit starts the SDK, which calls LogIn, and a successful login reaches
 * OnLoggedIn. OnLoggedIn resets the lists in FBPlayerInfo and starts the Graph queries, whose
 * callbacks fill that shared state. UserRequestCallBack then parses and classifies requests and
 * hands off to referenceFBRequest. Outgoing requests are sent through FriendRequest and
 * FriendRequestGiveHelp.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook;
using Facebook.MiniJSON;

public class RequestManager : MonoBehaviour 
{
	/// <summary>
	/// Singleton set only by InitInstance; FacebookFriendInfo.GetPicture also uses it to run
	/// coroutines, so GetInstance must have run before pictures are fetched.
	/// </summary>
	static RequestManager instance = null;

	public GameObject LoadingPopUp;
	public GameObject LogInLoadingDonePopUp;

	public FBRequest referenceFBRequest;
	public GameObject Overlay;

	/*
	Aqui almacenaremos los datos del usuario, ej. la lista de amigos
	*/
	public FacebookPlayerInfo FBPlayerInfo;

	/*
	Aqui almacenaremos los mensajes de request a recibir y enviar
	estos vendran de el gestor de textos
	*/
	public string MensajeParaPedirStamina;
	public string MensajeParaPedirHealth;
	public string MensajeParaEnviarStamina;
	public string MensajeParaEnviarHealth;

	
	#region Request-Getters
	public void DeleteRequests(string RequestID)
	{
		Debug.Log("request deleted " + RequestID);
		// The Graph API reads the method=delete query parameter, so this GET removes the request
		// object with that ID; there is no callback, so success or failure is not observed.
		FB.API("/" + RequestID + "?method=delete", HttpMethod.GET);
	}

	private void FriendRequestCallback (FBResult result)
	{

		// Any response carrying a "cancelled" key counts as a cancelled dialog; every other
		// outcome falls through with nothing but the log.
		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		object obj = null;
		print( "FriendRequestCallback" );
		print ( result.Text );

		if(dict.TryGetValue("cancelled", out obj))
		{
			print( "Request cancelled" );
			return;
		}	
	}

	public void FriendRequest(string Message, string Title)
	{
		print( "En friend Request" );
		// No recipients or filters are passed, only the message and title, so the recipient is not
		// fixed here.
		FB.AppRequest (
			Message,
			(OGActionType)null,
			null,
			null,
			null,
			Title,
			this.FriendRequestCallback);
	}

	public void FriendRequestGiveHelp(string Message, string ID, string Title)
	{
		print("Se ha enviado ayuda a:" + ID);
		// Wraps the single ID in a one-element array, so each call targets exactly one friend.
		string[] usuarios = {ID}; 
		FB.AppRequest (
			Message,
			usuarios,
			null,
			null,
			null,
			null,
			Title,
			this.SpecificRequestCallBack);
	}

	public void SpecificRequestCallBack (FBResult result)
	{
		// Returns whether or not there was an error, so the outcome of the send is ignored.
		if(result.Error != null)
		return;
	}
	//fin funciones Request
	#endregion

	#region Request-Management

	private static void InitInstance()
	{
		// Needs a prefab named "RequestManager" under a Resources folder with this component on
		// it; DontDestroyOnLoad keeps the object alive across scene loads.
		GameObject requestManagerObject = (GameObject)Instantiate( Resources.Load( "RequestManager" ) as GameObject );
		instance = requestManagerObject.GetComponent<RequestManager>();
		DontDestroyOnLoad( instance.gameObject );

		// The lists inside FBPlayerInfo stay null until OnLoggedIn creates them.
		instance.FBPlayerInfo = new FacebookPlayerInfo();

		// These texts are compared by exact string equality against incoming request messages in
		// CheckFriendsRequests, so a request sent in another language or with different wording
		// falls into none of the four lists.
		instance.MensajeParaPedirStamina = LanguageManager.GetText("Facebook_AskPill");

		instance.MensajeParaPedirHealth = LanguageManager.GetText("Facebook_AskHealth");
		
		instance.MensajeParaEnviarStamina = LanguageManager.GetText("Facebook_SendPill");
		
		instance.MensajeParaEnviarHealth = LanguageManager.GetText("Facebook_SendHealth");

	}
	
	public static RequestManager GetInstance()
	{
		if( instance == null )
		{
			InitInstance();
		}
		return instance;
	}
	
	/// <summary>
	/// A struct, so list entries are copies; the three dictionaries hold the raw JSON objects of
	/// the request's "application", "to" and "from" fields.
	/// </summary>
	public struct FacebookRequest
	{
		public string RequestID;
		public Dictionary<string, object> AppInfo;	
		public Dictionary<string, object> ToInfo;
		public Dictionary<string, object> FromInfo;
		public string RequestMessage;
	}
	
	public class FacebookFriendInfo
	{
		public string UserName;
		public string UserID;
		public string RequestID;
		public Texture2D FriendProfilePic;
		
		public void GetPicture()
		{
			// StartCoroutine runs DownloadPicture up to its first yield, so FriendProfilePic
			// already holds an empty texture when this returns and is filled once the download
			// finishes.
			instance.StartCoroutine( DownloadPicture());
		}
		
		IEnumerator DownloadPicture()
		{
			WWW url = new WWW("https://graph.facebook.com/" + this.UserID + "/picture?type=large");
			// The 128x128 size is only a placeholder; LoadImageIntoTexture replaces the texture's
			// contents and size with the downloaded image.
			this.FriendProfilePic = new Texture2D(128, 128, TextureFormat.DXT5, false);
			yield return url;
			url.LoadImageIntoTexture( FriendProfilePic);
			
			Debug.Log("Working");
		}
	}
	
	public class FacebookPlayerInfo
	{
		public string UserName;
		public string UserID;
		public Texture2D ProfilePic;
		/// <summary>
		/// Holds the raw deserialized friend entries, each a JSON dictionary with first_name and
		/// id.
		/// </summary>
		public List<object> FriendsList;
		public List<FacebookRequest> RequestList;
		
		public List<FacebookFriendInfo> FriendsToHelpStamina;
		public List<FacebookFriendInfo> FriendsToHelpHealth;
		
		public List<FacebookFriendInfo> FriendsWhoHelpMeStamina;
		public List<FacebookFriendInfo> FriendsWhoHelpMeHealth;
	}
	#endregion

	#region Request-Connect-Handler
	//Testeamos la conexion from Unity Docs
	public bool TestConnection()
	{
		// Only NotReachable counts as offline; carrier data and local network both return true.
		bool isConnected = Application.internetReachability == NetworkReachability.NotReachable ? false : true;
		return isConnected;
	}

	public void FBInit()
	{
		FB.Init( LogIn ); 
	}

	public void LogIn()
	{
		// Starts a 7-second timeout that calls LogOut. FBLogInCallBack cancels it when the login
		// response arrives, or it is cancelled at once when already logged in, so the timeout
		// fires only if no response comes back in time.
		this.Invoke("LogOut", 7.0F);
		// When not logged in and TestConnection is false, no login is attempted, so the pending
		// timeout calls LogOut after 7 seconds and hides the popups.
		if (!FB.IsLoggedIn) {
			if(TestConnection())
			{
				FB.Login ("email,publish_actions", this.FBLogInCallBack);
				Debug.Log("making log in");
			}							
		} else {
			CancelInvoke("LogOut");
			OnLoggedIn ();
		}
	}

	public void LogOut()
	{
		if( FB.IsLoggedIn)
		{
			FB.Logout();
		}

		NGUITools.SetActive(LoadingPopUp, false);
 		NGUITools.SetActive( Overlay, false);
		
	}

	void FBLogInCallBack( FBResult Result)
	{
		CancelInvoke("LogOut");
		if (FB.IsLoggedIn) {
			OnLoggedIn();
		} 
	}

	public bool ContainsRequest(List<FacebookRequest> RequestList, string ID, string Message)
	{
		// Two requests match when both the sender id and the message text are equal; a request
		// whose message key was absent has a null message and so matches another message-less
		// request from the same sender.
		for( int i = 0; i < RequestList.Count; ++i)
		{
			if(RequestList[i].FromInfo["id"].ToString() == ID)
			{
				if(RequestList[i].RequestMessage == Message)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	//Funcion propia que realizo parseando el JSON devuelto
	//por el servidor
	public List<FacebookRequest> GetUserRequest(string Text)
	{
	    List<FacebookRequest> _RequestList = new List<FacebookRequest>();
	    var dict = Json.Deserialize(Text) as Dictionary<string, object>;	
		Debug.Log("obteniedo request");
	    object Listobj;
	    // Without a "data" key the method returns an empty list.
	    if(dict.TryGetValue("data", out Listobj))
	    {
		    List<object> RequestList = (List<object>)Listobj;
		  
		    Debug.Log("Request encontradas: " + RequestList.Count);


		    for( int i = 0; i < RequestList.Count; ++i)
		    {
			    Dictionary<string, object> RequestInfo = (Dictionary<string,object>) RequestList[i];
			    object obj_request;

			    // Entries lacking an "id" are logged and skipped.
			    if(RequestInfo.TryGetValue("id", out obj_request))
			    {

					FacebookRequest newFriend;
				    newFriend = new FacebookRequest();
				    
				    newFriend.RequestID = obj_request.ToString();
				    
				    RequestInfo.TryGetValue("application", out obj_request);
				    newFriend.AppInfo =  (Dictionary<string,object>) obj_request;
					
				    RequestInfo.TryGetValue("to", out obj_request);
				    newFriend.ToInfo =  (Dictionary<string,object>) obj_request;	
				    
				    RequestInfo.TryGetValue("from", out obj_request);
				    newFriend.FromInfo =  (Dictionary<string,object>) obj_request;			        	
			        
			        if(RequestInfo.TryGetValue("message", out obj_request))
			        {
						newFriend.RequestMessage = obj_request.ToString();
			        }

					// Drops repeats already kept: if sender 42 sent the ask-health text twice,
					// only the first request is added, so that friend appears once in
					// CheckFriendsRequests.
					if( ContainsRequest(_RequestList, newFriend.FromInfo["id"].ToString(), newFriend.RequestMessage))
					{
						continue;
					}
				    
				    _RequestList.Add(newFriend);
			    }
			    else
			    {
			    	Debug.Log("Error al sacar los datos de la request");
			    }
		    }
	    }
	    else
	    {
	    	Debug.Log("Error al sacar los datos de todas las request");
	     }

	    return _RequestList;
	}

	/*
	Esta funcion recorre las requests recibidas con su USERID 
	y su USER_REQUEST_ID almacenando esta informacion
	en 4 listas distintas con el objetivo de tener:
		-Amigos que me han pedido vida (y viceversa)
		-Amigos que me han pedido stamina(y viceversa)
	*/
	private void CheckFriendsRequests()
	{
		List<FacebookRequest> RequestList = FBPlayerInfo.RequestList;

		for( int i = 0; i < RequestList.Count; ++i)
		{
			// Branches are checked in this order (ask health, ask stamina, send stamina, send
			// health), so if two localized texts were identical the earlier branch wins; messages
			// matching none are ignored.
			if(RequestList[i].RequestMessage == MensajeParaPedirHealth)
			{
				object obj_user_id = new object();
				if(RequestList[i].FromInfo.TryGetValue("id", out obj_user_id))
				{
					FacebookFriendInfo NewFriend = new FacebookFriendInfo();
					NewFriend.RequestID = RequestList[i].RequestID;
	    			NewFriend.UserID = obj_user_id.ToString();
					RequestList[i].FromInfo.TryGetValue("name", out obj_user_id);
					NewFriend.UserName = obj_user_id.ToString();
					
					NewFriend.GetPicture();
					// Adds to the lists without clearing them, which is why OnLoggedIn recreates
					// them before any request query.
					FBPlayerInfo.FriendsToHelpHealth.Add(NewFriend);
				}
			}
			else if(RequestList[i].RequestMessage == MensajeParaPedirStamina)
			{
				object obj_user_id = new object();
				if(RequestList[i].FromInfo.TryGetValue("id", out obj_user_id))
				{
					FacebookFriendInfo NewFriend = new FacebookFriendInfo();
					NewFriend.RequestID = RequestList[i].RequestID;
	    			NewFriend.UserID = obj_user_id.ToString();
					RequestList[i].FromInfo.TryGetValue("name", out obj_user_id);
					NewFriend.UserName = obj_user_id.ToString();
					
					NewFriend.GetPicture();
					FBPlayerInfo.FriendsToHelpStamina.Add(NewFriend);
				}
			}
			else if(RequestList[i].RequestMessage == MensajeParaEnviarStamina)
			{
				object obj_user_id = new object();
				if(RequestList[i].FromInfo.TryGetValue("id", out obj_user_id))
				{
					FacebookFriendInfo NewFriend = new FacebookFriendInfo();
					NewFriend.RequestID = RequestList[i].RequestID;
	    			NewFriend.UserID = obj_user_id.ToString();
					RequestList[i].FromInfo.TryGetValue("name", out obj_user_id);
					NewFriend.UserName = obj_user_id.ToString();
					
					NewFriend.GetPicture();
					FBPlayerInfo.FriendsWhoHelpMeStamina.Add(NewFriend);
				}
			}
			else if(RequestList[i].RequestMessage == MensajeParaEnviarHealth)
			{
				object obj_user_id = new object();
				if(RequestList[i].FromInfo.TryGetValue("id", out obj_user_id))
				{
					FacebookFriendInfo NewFriend = new FacebookFriendInfo();
					NewFriend.RequestID = RequestList[i].RequestID;
	    			NewFriend.UserID = obj_user_id.ToString();
					RequestList[i].FromInfo.TryGetValue("name", out obj_user_id);
					NewFriend.UserName = obj_user_id.ToString();

					
					NewFriend.GetPicture();
					FBPlayerInfo.FriendsWhoHelpMeHealth.Add(NewFriend);
				}
			}
		}
		if(LogInLoadingDonePopUp != null)
		{
			LogInLoadingDonePopUp.SetActive(true);
		}


		if(LoadingPopUp != null)
		{
			LoadingPopUp.SetActive(false);
		}

		if(referenceFBRequest != null)
		{
			// Runs after all four lists are filled, though friend pictures may still be
			// downloading.
			referenceFBRequest.CreateFriendBoxes();
		}
		
		// RequestList refers to FBPlayerInfo.RequestList, so this empties the stored list; the
		// four friend lists keep their entries.
		RequestList.Clear();//limpiamos la lista lo suyo es obtenerla de nuevo.
	}

	public void UserRequestCallBack( FBResult result)
	{
		if( result.Error != null)
		{
			Debug.Log("Error Obteniendo las requests");
			return;
		}

		// Replaces the list created in OnLoggedIn with the parsed and de-duplicated requests
		// before classification.
		FBPlayerInfo.RequestList = this.GetUserRequest(result.Text);
		this.CheckFriendsRequests();
	}

	IEnumerator DownloadPicture()
	{
		WWW url = new WWW("https://graph.facebook.com/" + FB.UserId
			+ "/picture?type=large");
		FBPlayerInfo.ProfilePic = new Texture2D( 128, 128, TextureFormat.DXT5, false);
		yield return url;
		url.LoadImageIntoTexture( FBPlayerInfo.ProfilePic);
		
		Debug.Log("Working");
	}
	
	public void OnLoggedIn()
	{
		Debug.Log("on logged in");
		
		//Iniciamos listas
		FBPlayerInfo.FriendsList = new List<object>();
		FBPlayerInfo.RequestList = new List<FacebookRequest>();
		FBPlayerInfo.FriendsToHelpStamina =new List<FacebookFriendInfo>();
		FBPlayerInfo.FriendsToHelpHealth = new List<FacebookFriendInfo>();
		FBPlayerInfo.FriendsWhoHelpMeStamina = new List<FacebookFriendInfo>();
		FBPlayerInfo.FriendsWhoHelpMeHealth = new List<FacebookFriendInfo>();
		
		// Asks for id, first name and up to 100 friends; together with the picture download and
		// the apprequests call below, responses arrive in no fixed order, so each callback writes
		// separate fields of FBPlayerInfo.
		FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", 
				HttpMethod.GET, 
				this.FriendsInfoCallBack, 
				null);
		instance.StartCoroutine( DownloadPicture());
		
		FB.API("/me/apprequests", HttpMethod.GET, UserRequestCallBack, null);
	}
	#endregion

	#region Friends-Management
	#endregion


	public string FBGetUserName()
	{
		return FBPlayerInfo.UserName;
	}
	
	public string FBGetUserID()
	{
		return FBPlayerInfo.UserID;
	}
	
	
	//Funcion obtencion de el nombre
	private string GetUserName(string Text)
	{
		var dict = Json.Deserialize(Text) as Dictionary<string, object>;	
	    object obj;
	    if(dict.TryGetValue("first_name", out obj))
	    {
	    	return ((string) obj);
	    }
		
		// Returned when the response lacks first_name.
		return "NO_NAME";
	}
	
	public List<object> GetUserFriends(string Text)
	{
		var dict = Json.Deserialize(Text) as Dictionary<string, object>;	
	    object FriendsListOBJ;	
	    List<object> FriendsList = new List<object>();
		Debug.Log(Text);
		
		Debug.Log("getting friends");
	    if(dict.TryGetValue("friends", out FriendsListOBJ))
	    {
		    Debug.Log("friends Got it");
		    // Expects friends to be an object whose "data" array holds the entries; when "friends"
		    // is absent an empty list is returned.
		    FriendsList = (List<object>)((Dictionary<string, object>)FriendsListOBJ)["data"];
	    }
	    else
	    {
	    	Debug.Log("no friends found");
	    }

	    return FriendsList;
	}
	
	/*
	If there were an error retry the query again
	*/
	void FriendsInfoCallBack(FBResult result)
	{
		if(result.Error != null)
		{
			// Each error reissues the same query with this method as callback, so it repeats until
			// a response without error arrives.
			FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", 
			HttpMethod.GET, 
			this.FriendsInfoCallBack, 
			null);
			return;
		}
		
		// The ID comes from the SDK's logged-in user rather than from the response body.
		FBPlayerInfo.UserID = FB.UserId;
		FBPlayerInfo.UserName = this.GetUserName(result.Text);
		FBPlayerInfo.FriendsList = this.GetUserFriends( result.Text );
		
		Debug.Log("user name: " + FBPlayerInfo.UserName + " user ID: " + FBPlayerInfo.UserID + "Numero de amigos: " + FBPlayerInfo.FriendsList.Count);
	}
	
}
