/*
 * Reads, writes and deletes per-user JSON records under UserProfile/<id> below the UserData
 * reference of a Firebase Realtime Database. InitializeFirebase must run first, because every
 * other method dereferences reference. Each request method calls GoOnline once before its async
 * call and GoOffline once in its continuation, and the two share a lock-guarded pending counter.
 * Overlapping requests therefore keep the connection open until the last one finishes. Results
 * reach callers through a PlayerInfo.UnityCallBack or a bool UnityAction, invoked from inside the
 * task continuation.
 */
using UnityEngine;
using Firebase.Database;
using Firebase.Unity.Editor;
using Firebase;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class FirebaseDB  {

	private DatabaseReference reference;
	private const string USER_DATA_URL = "UserData";
	private const string DATA_URL = "https://game-database.example/";


	public bool IsInitializeFirebase;
	/// <summary>
	/// Continuations from ContinueWith can run on a background thread while new requests start
	/// elsewhere. For example, two saves in flight raise the count to 2; the first completion
	/// lowers it to 1 and stays online, and the second reaches 0 and goes offline.
	/// </summary>
	private readonly object m_RequestLock = new object ();
	private int m_PendingRequests;

	public void InitializeFirebase()
	{
		DebugLog.Log ("Init Firebase Realtime Database");
		FirebaseEditorExtensions.SetEditorDatabaseUrl (FirebaseApp.DefaultInstance, DATA_URL);
		reference = FirebaseDatabase.DefaultInstance.GetReference (USER_DATA_URL);
		// Kept offline between requests; each call below goes online first, and its continuation
		// goes offline again once no other call is pending.
		reference.Database.GoOffline ();

		IsInitializeFirebase = true;
	}

	private void GoOnline()
	{
		lock (m_RequestLock)
		{
			m_PendingRequests++;
			reference.Database.GoOnline ();
		}
	}

	/// <summary>
	/// Exactly one call must match each GoOnline, or the count never returns to 0 and the database
	/// is never taken offline.
	/// </summary>
	private void GoOffline()
	{
		lock (m_RequestLock)
		{
			m_PendingRequests--;
			if (m_PendingRequests == 0)
			{
				reference.Database.GoOffline ();
			}
		}
	}

	public void RegisterNewUser(PlayerInfo userData,PlayerInfo.UnityCallBack callback)
	{
		DebugLog.Log ("Register New Cloud User");
		GoOnline ();


		string id = userData.GetUniqueID ();
		string data = userData.ToJsonString ();

		reference.Child ("UserProfile").Child(id).SetRawJsonValueAsync(data,1).ContinueWith (task => {

			DebugLog.Log ("Register New Cloud User Finished");
			// Here the callback may be null, and each use of it is guarded.
			if (callback != null)
			{
				callback.finished = true;
			}
			if (task.IsFaulted) 
			{
				// Handle the error...
				DebugLog.Log ("Register New Cloud User Failed : " + task);
				if (callback != null) 
				{
					callback.OnException();
				}
			}
			else if (task.IsCompleted) {
				DebugLog.Log ("Register New Cloud User Succeed");
				if (callback != null)
				{
					callback.OnSuccess(data);
				}
			}
			else {
				// This branch is reached when the task was cancelled: neither OnSuccess nor
				// OnException runs, although finished is already true.
				DebugLog.Log ("Register New Cloud User Failed");
			}

			GoOffline ();


		});
	}
		

	public void SaveUserDataToCloud(PlayerInfo userData)
	{
		DebugLog.Log ("Save Data To Cloud");
		GoOnline ();


		string id = userData.GetUniqueID ();
		string data = userData.ToJsonString ();

		reference.Child ("UserProfile").Child(id).SetRawJsonValueAsync(data).ContinueWith(task=>{
			DebugLog.Log ("Save Data To Cloud Finished");


			if (task.IsFaulted) 
			{
				// Handle the error...
				DebugLog.Log ("Save Data To Cloud Failed : " + task);
			}
			else if (task.IsCompleted) 
			{
				DebugLog.Log ("Save Data To Cloud Succeed");
			}
			else 
			{
				DebugLog.Log ("Save Data To Cloud Failed");
			}

			GoOffline ();

		});
	}

	/// <summary>
	/// Get the user data.
	/// </summary>
	/// <param name="id">Id.</param>
	/// <param name="callback">Callback.</param>
	public void GetUserData(string id,PlayerInfo.UnityCallBack callback)
	{
		DebugLog.Log ("Get User Data");
		GoOnline ();


		reference.Child ("UserProfile").Child(id).GetValueAsync().ContinueWith(task => {
			DebugLog.Log ("Get User Data Callback");
			DebugLog.Log ("TASK Faulted:"+task.IsFaulted+ "- TASK C:" + task.IsCompleted);
			// The callback is required here, because it is dereferenced without a null check.
			callback.finished = true;
			if (task.IsFaulted) 
			{
				DebugLog.Log ("Get Data Fault");
				callback.error = 0;
				callback.OnException ();


				GoOffline ();
				return;
			}
			else if (task.IsCompleted)
			{
				DebugLog.Log ("Get Data Complete - Exist");
				DataSnapshot snapshot = task.Result;
				if (snapshot == null) 
				{
					DebugLog.Log ("Get Data Fault:Snapshot null");
					callback.error = 0;
					callback.OnException ();

				GoOffline ();
					return;
				}
				else
				{
					// A missing record goes to OnException without touching error, while the fault
					// paths set error to 0.
					if(snapshot.Exists)
					{
						string json = snapshot.GetRawJsonValue();

						callback.OnSuccess (json);
					}
					else
					{
						callback.OnException ();
					}
				}
			}
			else
				{
					DebugLog.Log ("Get Data Fault:NOT COMP");
					callback.error = 0;
					callback.OnException ();

					GoOffline ();
					return;
				}
				// Every branch that does not return early falls through to this single GoOffline,
				// so each request still makes exactly one call.
				GoOffline ();
		
		});
	}

	public void DeleteUserData(string uid,UnityAction<bool> callback)
	{
		GoOnline ();


		// If the removal is cancelled, the callback receives neither true nor false.
		reference.Child ("UserProfile").Child(uid).RemoveValueAsync().ContinueWith(task => {
						
			if (task.IsFaulted) 
			{
				DebugLog.Log ("Get Data Fault");
				callback(false);

				GoOffline ();
				return;
			}
			else if (task.IsCompleted)
			{
				callback(true);
			}
			GoOffline ();

		});
	}

}
