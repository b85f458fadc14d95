/*
 * Coroutines for the asset bundle manager that download the server list, base patch info and a
 * file over WWW, load and unload bundles in fixed sequences, wait for bundle decompression to
 * finish, and load enemy prefabs. They share DownloadWWW, DownloadURL, Done, BundleInfos and the
 * patchInfoCompleted and decompressingCompleted flags with the rest of the class.
 * ServerListDownloader can replace DownloadURL, which PatchInfoDownloader, FileDownloader and
 * UrlDownloader then append their paths to. Download failures go to ServerConnetCheck with a
 * callback that clears the Unity cache and calls Restart_App.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

using StaticHolders;

public partial class AssetBundleManager : MonoBehaviour 
{
	IEnumerator EnemyPrefabLoader( string name, Action<GameObject> inComplete )
	{
		// Keeps the text after the last occurrence of the lookup string; when it is absent,
		// LastIndexOf gives -1, so the start becomes 0 and the whole name is kept.
		name = name.Substring( name.LastIndexOf( StringLookup.GetString2( 8542 ) ) + 1 );
		// Cuts at the last occurrence of the second lookup string. The name must contain it,
		// because a -1 length makes Substring throw.
		name = name.Substring( 0, name.LastIndexOf( StringLookup.GetString2( 17772 ) ) );

		AssetBundle bundle = GetCurrentLoadEnemyBasicAssetBundle();

		// The basic enemy bundle is preferred; the chapter bundle is used when the basic one is
		// missing or lacks the name. The chapter bundle is not checked with Contains.
		if( bundle == null || false == bundle.Contains( name ) )
		{
			bundle = GetCurrentLoadEnemyChapterAssetBundle();
		}

		if( bundle == null )
		{
			// With no enemy bundle the prefab comes from Resources, as LoadAsset does.
			inComplete( Resources.Load( name, typeof( GameObject ) ) as GameObject );
			yield break;
		}

		// If the asset is absent or not a GameObject, the cast gives null and the callback
		// receives null.
		GameObject prefab = bundle.Load( name, typeof( GameObject ) ) as GameObject;
		inComplete( prefab );
	}

	IEnumerator PatchStarter()
	{
		// The flag is reset before the routines start, so a stale true cannot be read while
		// decompression runs.
		decompressingCompleted = false;

		// PatchProc_New runs alongside and is not awaited. PatchStarter finishes when
		// DecompressProc does.
		StartCoroutine( PatchProc_New() );

		yield return StartCoroutine( DecompressProc() );
	}

	IEnumerator PatchInfoDownloader()
	{
		// Read BaseBundle ..
		if( string.IsNullOrEmpty( DownloadURL ) == true )
		{
			yield break;
		}

		// Done stays false on every early exit below and becomes true only after the whole bundle
		// loop ends.
		Done = false;
		DownloadWWW = new WWW( DownloadURL + StringLookup.GetString2( 214103 ) );
		ServerConnetCheck.ConnetStart( this, StringLookup.GetString2( 186718 ) );

		yield return DownloadWWW;

		if( DownloadWWW.error != null )
		{
			ServerConnetCheck.ConnetError( DownloadWWW.error, () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); } );

			yield break;
		}

		if( string.IsNullOrEmpty( DownloadWWW.text ) == true )
		{
			ServerConnetCheck.ConnetError( StringLookup.GetString2( 214124 ), () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); } );

			yield break;
		}

		ServerConnetCheck.ConnetOk();

		BaseInfo = JsonParse.Deserialize< PatchInfo.BaseInfo >( DownloadWWW.text );

		if( BaseInfo == null )
		{
			yield break;
		}

		IxvaVelTraceModule.Instance.enableTrace = BaseInfo.bIxvaVelTraceToggle;

		// A null ServerIP also differs from string.Empty, so it would be assigned too.
		if( string.Empty != BaseInfo.ServerIP )
		{
			HttpGameServer.URLBase = BaseInfo.ServerIP;
		}

		// Download Base Bundle
		for( int i = 0; i < BaseInfo.BundleInfos.Count; i++ )
		{
			PatchInfo.BundleInfo info = BaseInfo.BundleInfos[ i ];

			if( null == info )
			{
				continue;
			}

			// Removing before Add avoids Add throwing on a duplicate key, so the latest entry for
			// a name wins.
			if( BundleInfos.ContainsKey( info.Name ) == true )
			{
				bool ret = BundleInfos.Remove( info.Name );
			}

			BundleInfos.Add( info.Name, info );

			// The index is 1-based for display, so the third of five bundles is formatted with 3
			// and 5.
			DownloadBundleState = string.Format( StringLookup.GetString2( 171081 ), i + 1, BaseInfo.BundleInfos.Count );
			ServerConnetCheck.ConnetStart( this, StringLookup.GetString2( 214161 ) );
			CurrentDownloadBundleName = info.Name;

			yield return StartCoroutine( LoadBundleProc_New( info.Name, null, false ) );

			// A rebuild-type error ends the whole routine and an Already_Loaded error moves on to
			// the next bundle. Any other error shows the message box and checks again after one
			// second.
			while( DownloadWWW.error != null )
			{
				if( ServerConnetCheck.ConveteServerErrorMsg( DownloadWWW.error ) == ServerConnetCheck.CONNET_ERROR_TYPE.Rebuild_The_AssetBundle_To_Fix_This_Error )
				{
					ServerConnetCheck.ConnetError_MsgBoxOKAction( DownloadWWW.error, () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); } );

					yield break;
				}

				if( ServerConnetCheck.ConveteServerErrorMsg( DownloadWWW.error ) == ServerConnetCheck.CONNET_ERROR_TYPE.Already_Loaded )
				{
					// Skip Current Bundle Download.
					break;
				}

				ServerConnetCheck.ConnetError_MsgBoxOKAction( DownloadWWW.error, () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); } );

				yield return new WaitForSeconds( 1 );
			}

			// Bundles whose name contains this lookup string stay loaded. All others are unloaded
			// right after download.
			if( false == info.Name.Contains( StringLookup.GetString2( 78529 ) ) )
			{
				yield return StartCoroutine( UnloadBundleProc_Legacy( info.Name, false ) );

				ServerConnetCheck.ConnetOk();
			}
		}

		DownloadWWW = null;
		DownloadBundleState = StringLookup.GetString2( 214200 );

		Done = true;
	}

	IEnumerator FileDownloader()
	{
		// Any earlier copy is deleted before the request, so a failed download leaves no old file
		// at this path.
		string filePath = MakeFilePath( StringLookup.GetString2( 186718 ), StringLookup.GetString2( 214386 ) );
		FileInfo fileInfo = new FileInfo( filePath );

		if( fileInfo.Exists )
		{
			File.Delete( filePath );
		}

		// The current tick count is appended, so each request URL differs.
		DownloadWWW = new WWW( DownloadURL + StringLookup.GetString2( 214215 ) + DateTime.UtcNow.Ticks.ToString() );
		ServerConnetCheck.ConnetStart( this, StringLookup.GetString2( 186718 ) );

		yield return DownloadWWW;

		if( DownloadWWW != null && DownloadWWW.error != null )
		{
			ServerConnetCheck.ConnetError( DownloadWWW.error, () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); } );

			yield break;
		}

		if( string.IsNullOrEmpty( DownloadWWW.text ) == true )
		{
			ServerConnetCheck.ConnetError( StringLookup.GetString2( 214124 ), () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); } );

			yield break;
		}

		ServerConnetCheck.ConnetOk();

		// FileMode.Create truncates or creates the file, and the response bytes are written in one
		// buffer.
		using ( FileStream fs = new FileStream( filePath, FileMode.Create, FileAccess.Write ) )
		using ( MemoryStream ms = new MemoryStream( DownloadWWW.bytes ) )
		{
			byte[] buffer = new byte[ ms.Length ];

			int readSize = ms.Read( buffer, 0, ( int )ms.Length );

			fs.Write( buffer, 0, buffer.Length );

			ms.Flush();
			fs.Flush();
		}

		DownloadWWW = null;
	}

	IEnumerator PatchCompletionWatcher()
	{
		// Polls once a second until other code sets patchInfoCompleted.
		while( false == patchInfoCompleted )
		{
			yield return new WaitForSeconds( 1 );
		}

		// If decompression already finished, only the three bundles are loaded, in this order,
		// before the patch end is logged.
		if( true == decompressingCompleted )
		{
			yield return StartCoroutine( LoadBundleProc( StringLookup.GetString2( 78529 ), null, false ) );
			yield return StartCoroutine( LoadBundleProc( StringLookup.GetString2( 78030 ), null, false ) );
			yield return StartCoroutine( LoadBundleProc( StringLookup.GetString2( 78544 ), null, false ) );

			FenretoLog.PatchEnd();

			yield break;
		}

		decompressingCompleted = false;

		foreach( PatchInfo.AssetBundlePatchInfo info in patchInfo.assetBundleInfos )
		{
			// Every decompression coroutine is started without waiting. Completion is detected by
			// the polling loop below.
			StartCoroutine( DecompressAndCreateAssetBundle( info.assetBundleName, null ) );
		}

		while( false == decompressingCompleted )
		{
			bool notCompleted = false;

			for( int i = 0; i < patchInfo.assetBundleInfos.Count; i++ )
			{
				PatchInfo.AssetBundlePatchInfo pendingInfo = null;

				// Both lists must line up by index with at least as many build entries, and each
				// version must parse as an int. For build "3" and patch "5", the patch entry's
				// completed flag is checked. For equal or older patch versions, the build entry's
				// flag is checked.
				int buildVersion = Convert.ToInt32( buildInnerPatchInfo.assetBundleInfos[ i ].version );
				int patchVersion = Convert.ToInt32( patchInfo.assetBundleInfos[ i ].version );

				if( buildVersion < patchVersion )
				{
					pendingInfo = patchInfo.assetBundleInfos[ i ];
				}
				else if( buildVersion >= patchVersion )
				{
					pendingInfo = buildInnerPatchInfo.assetBundleInfos[ i ];
				}

				if( false == pendingInfo.completed )
				{
					notCompleted = true;
					break;
				}
			}

			if( false == notCompleted )
			{
				decompressingCompleted = true;

				FenretoLog.PatchEnd();

				yield break;
			}

			// The check runs again every three seconds until every selected entry reports
			// completed.
			yield return new WaitForSeconds( 3 );
		}
	}

	IEnumerator UrlDownloader()
	{
		if( string.IsNullOrEmpty( DownloadURL ) == true )
		{
			yield break;
		}

		// The request is only awaited. Its response and error are not read.
		WWW www = new WWW( DownloadURL + StringLookup.GetString2( 214397 ) );

		yield return www;
	}

	IEnumerator EmptyRoutine()
	{
		// Ends at once, for callers that need a coroutine that does nothing.
		yield break;
	}

	IEnumerator ServerListDownloader()
	{
		if( string.IsNullOrEmpty( ServerlistDownloadURL ) == true )
		{
			yield break;
		}

		DownloadWWW = new WWW( ServerlistDownloadURL + StringLookup.GetString2( 79915 ) );
		ServerConnetCheck.ConnetStart( this, StringLookup.GetString2( 214436 ) );

		yield return DownloadWWW;

		if( DownloadWWW.error != null )
		{
			ServerConnetCheck.ConnetError( DownloadWWW.error, () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); } );
		}
		else if( string.IsNullOrEmpty( DownloadWWW.text ) == true )
		{
			ServerConnetCheck.ConnetError( StringLookup.GetString2( 214471 ), () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); } );
		}
		else
		{
			MyServerList = JsonParse.Deserialize< AssetBundleManager.ServerList >( DownloadWWW.text );

			if( MyServerList == null )
			{
				ServerConnetCheck.ConnetError( StringLookup.GetString2( 214518 ), () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); } );
			}
			else
			{
				ServerConnetCheck.ConnetOk();

				if( string.Empty != MyServerList.PatchServerURL )
				{
					// Later downloads append their paths to this URL, so this routine must run
					// before them for the listed patch server to be used.
					DownloadURL = MyServerList.PatchServerURL;
				}
			}
		}
	}

	IEnumerator BundleLoadSequence()
	{
		// The unload sequence below releases the same three bundles in the same order.
		yield return StartCoroutine( LoadBundleProc( StringLookup.GetString2( 213592 ), null, false ) );
		yield return StartCoroutine( LoadBundleProc( StringLookup.GetString2( 213713 ), null, false ) );
		yield return StartCoroutine( LoadBundleProc( StringLookup.GetString2( 214559 ), null, false ) );
	}

	IEnumerator BundleUnloadSequence()
	{
		yield return StartCoroutine( UnloadBundleProc( StringLookup.GetString2( 213592 ), false ) );
		yield return StartCoroutine( UnloadBundleProc( StringLookup.GetString2( 213713 ), false ) );
		yield return StartCoroutine( UnloadBundleProc( StringLookup.GetString2( 214559 ), false ) );
	}
}
