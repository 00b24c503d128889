/*
 * Keeps a SQLite database and shows pictures from it in the scene. CheckFileDB copies the bundled
 * database from streaming assets to the persistent data path if no copy is there yet. The read,
 * insert, update and delete methods each open their own connection to that persistent copy and
 * skip the database work when the file is absent, so CheckFileDB must run first. Reading decodes
 * each tblplayer row's pict bytes into textures in tex2d and shows the first ones as sprites in
 * images. Insert and update store the PNG of images[0]'s sprite, so that slot must hold a sprite
 * first.
 */
using UnityEngine;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Security.Cryptography;


using System.Data.SqlTypes;
using Mono.Data.SqliteClient;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;


public class RandomClass
{
	public int id=1;
	public string name="adfasdfsa";
	/// <summary>
	/// Each instance allocates 100 doubles, so one key press adds 100 million of them.
	/// </summary>
	public double[] totals = new double[100];
}
public class test : MonoBehaviour
{
	IDbConnection _connection;
	IDbCommand _command;
	IDataReader _reader;

	string _sqlString;

	public List<Texture2D> tex2d;

	/// <summary>
	/// The same name is used for the bundled source file and its persistent copy.
	/// </summary>
	public string dbname = "testdb.db";

	public Image[] images = new Image[2];

	List<int> numbers = new List<int> ();

	List<RandomClass> randclass = new List<RandomClass> ();

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// The list is not cleared here, so the logged count grows by 1000000 per press, e.g.
		// 2000000 after the second press.
		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			for (int i =0; i<1000000; i++) {
				randclass.Add (new RandomClass ());
			}
			Debug.Log (randclass.Count);
		}
	}
	public void CheckFileDB ()
	{
		var replicaPath = System.IO.Path.Combine (Application.streamingAssetsPath, dbname);
		var deviceDbPath = System.IO.Path.Combine (Application.persistentDataPath, dbname);

		Debug.Log (replicaPath);
		Debug.Log (deviceDbPath);


		if (System.IO.File.Exists (deviceDbPath)) { //check if database file exist
			Debug.Log ("database persistent path file exist");
		} else {						// if database file not exist
			Debug.Log ("database persistent not exist");

			// Reads the bundled copy through WWW, and the empty loop below waits until the request
			// has finished before its bytes or error are used.
			WWW www = new WWW (replicaPath); //copy from streaming to persistent
			while (!www.isDone) {
			}
			Debug.Log ("start write file " + www.bytes.Length);

			// A failed download writes nothing, so the next call tries the copy again.
			if (string.IsNullOrEmpty (www.error)) {
				System.IO.File.WriteAllBytes (deviceDbPath, www.bytes);
			} else {
				Debug.Log (www.error);
			}
		}
	}

	public void testcopy ()
	{
		Debug.Log (Application.streamingAssetsPath);
		string filepath = Application.streamingAssetsPath + "/" + dbname;
		string filepath2 = Application.streamingAssetsPath + "/" + "copy" + dbname;
		string filepath3 = Application.streamingAssetsPath + "/" + "backupcopy" + dbname;
		
		if (File.Exists (filepath)) {
			Debug.Log ("file exist");
			// The true argument overwrites an existing copy instead of throwing.
			File.Copy (filepath, filepath2,true);
		}
	}

	public void ReadDatabaseFile ()
	{
		var filepath = Path.Combine (Application.persistentDataPath, dbname);
		
		// Mono's SQLite client takes the file path in this URI=file: form.
		var conn = "URI=file:" + filepath;
		
		
		if (File.Exists (filepath)) {
			Debug.Log ("database exist try read");
			Debug.Log ("SQLiter - Opening SQLite Connection at " + conn);
			
			using (var dbCon = new SqliteConnection (conn)) {
				
				dbCon.Open (); //Open connection to the database.
				
				try {

					string sqlQuery = "select * from tblplayer";
					using (var dbCmd = new SqliteCommand (sqlQuery, dbCon)) {
						using (SqliteDataReader reader = dbCmd.ExecuteReader ()) {
							// Each read starts afresh, so the images show this read's pictures.
							tex2d.Clear ();
							while (reader.Read ()) {
								Debug.Log (reader ["id"]);
								Debug.Log (reader ["username"]);
								Debug.Log (reader ["total"]);

								Debug.Log (reader ["pict"]);
								// LoadImage replaces the 2x2 size with the decoded image's own
								// size.
								Texture2D tx2d = new Texture2D (2, 2);
								// The cast expects a blob; any other value throws, is logged
								// below, and leaves tex2d with the rows read so far.
								tx2d.LoadImage ((byte[])reader ["pict"]);
								tex2d.Add (tx2d);
							}
						}
					}
				} catch (Exception e) {
					Debug.Log (e);
				}
				dbCon.Close ();
				Debug.Log ("call");
			}
		}
		Debug.Log ("test");
		// Bounded by both counts, so with 2 images and 5 rows only the first two textures are
		// shown. This also runs when the file is missing, using whatever tex2d already holds.
		for (int i = 0; i < images.Length && i < tex2d.Count; i++) {
			images [i].sprite = TexturetoSprite (tex2d[i]);
		}
	}

	public void InsertDatabase ()
	{
		var filepath = Path.Combine (Application.persistentDataPath, dbname);
		
		var conn = "URI=file:" + filepath;

		if (File.Exists (filepath)) {
			Debug.Log ("database try insert");
			Debug.Log ("SQLiter - Opening SQLite Connection at " + conn);
			
			using (var dbCon = new SqliteConnection (conn)) {
				
				dbCon.Open (); //Open connection to the database.
				
				try {
					string sqlStr = "insert into tblplayer(username,total,pict)values(@username,@total,@pict)";
					using (var dbCmd = new SqliteCommand (sqlStr, dbCon)) {
						byte[] mybyteary;
						// If images[0] has no sprite, or its texture can't be encoded, the
						// exception is logged and nothing is inserted.
						mybyteary = images [0].sprite.texture.EncodeToPNG();
						dbCmd.Prepare ();
						
						dbCmd.Parameters.Add ("@username", "randomname");
						// id is not in the column list, so the insert supplies only name, total
						// and picture.
						dbCmd.Parameters.Add ("@total", 789);
						dbCmd.Parameters.Add ("@pict", mybyteary);
						
						dbCmd.ExecuteNonQuery ();    
					}
				} catch (Exception e) {
					Debug.Log (e);
				}
				dbCon.Close ();
			}
		}
	}
	public void UpdateDatabase ()
	{
		var filepath = Path.Combine (Application.persistentDataPath, dbname);
		
		var conn = "URI=file:" + filepath;
		
		if (File.Exists (filepath)) {
			Debug.Log ("database try update");
			Debug.Log ("SQLiter - Opening SQLite Connection at " + conn);
			
			using (var dbCon = new SqliteConnection (conn)) {
				
				dbCon.Open (); //Open connection to the database.
				
				try {
					string sqlStr = "update tblplayer set username = @username,pict = @pict where id = @id";
					using (var dbCmd = new SqliteCommand (sqlStr, dbCon)) {
						byte[] mybyteary;
						mybyteary = images [0].sprite.texture.EncodeToPNG();
						dbCmd.Prepare ();
						
						// Renames row 9 and replaces its picture; with no such row, nothing
						// changes.
						dbCmd.Parameters.Add ("@id", "9");
						dbCmd.Parameters.Add ("@username", "updaterandname");
						dbCmd.Parameters.Add ("@pict", mybyteary);
						
						dbCmd.ExecuteNonQuery ();    
					}
				} catch (Exception e) {
					Debug.Log (e);
				}
				dbCon.Close ();
			}
		}
	}
	public void DeleteDatabase ()
	{
		var filepath = Path.Combine (Application.persistentDataPath, dbname);
		
		var conn = "URI=file:" + filepath;
		
		if (File.Exists (filepath)) {
			Debug.Log ("database try delete");
			Debug.Log ("SQLiter - Opening SQLite Connection at " + conn);
			
			using (var dbCon = new SqliteConnection (conn)) {
				
				dbCon.Open (); //Open connection to the database.
				
				try {
					string sqlStr = "delete from tblplayer where id = @id";
					using (var dbCmd = new SqliteCommand (sqlStr, dbCon)) {
						dbCmd.Prepare ();
						
						// Removes row 8; if it doesn't exist, the statement affects no rows.
						dbCmd.Parameters.Add ("@id", "8");
						
						
						dbCmd.ExecuteNonQuery ();    
					}
				} catch (Exception e) {
					Debug.Log (e);
				}
				dbCon.Close ();
			}
		}
	}

	/// <summary>
	/// The sprite covers the whole texture with a centred pivot at 100 pixels per unit; the cast
	/// needs pict to be a Texture2D.
	/// </summary>
	public static Sprite TexturetoSprite (Texture pict)
	{
		Rect rec = new Rect (Vector2.zero, new Vector2 (pict.width, pict.height));
		return (Sprite.Create ((Texture2D)pict, rec, new Vector2 (0.5f, 0.5f), 100));		
	}
}
