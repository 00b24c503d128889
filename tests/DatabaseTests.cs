/*
 * Runs the scene's database buttons against a real SQLite file. For each test, the constructor
 * makes fresh streaming and persistent folders in a temporary folder, points Application's two
 * paths at them, and puts the bundled testdb.db in the streaming one. Rows opens the persistent
 * copy directly, so it sees what the buttons wrote. InsertNineRows calls CheckFileDB first, which
 * copies the bundled file across when it is missing. Output.Of keeps the buttons' console lines
 * out of the test log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.SqliteClient;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>test.cs's database buttons, on a scene set up as the engine would, in folders of the test's own.</summary>
public class DatabaseTests
{
    /// <summary>
    /// The file shipped beside the test assembly. Tests only copy it, so it stays the reference
    /// that copies are compared with.
    /// </summary>
    readonly string bundled = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets", "testdb.db");
    readonly string copy;
    readonly test scene = new test { tex2d = new List<Texture2D>() };

    public DatabaseTests()
    {
        // xUnit creates a new class instance for every test, so each test gets its own GUID-named
        // folders and sees no other test's rows.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Application.streamingAssetsPath = Directory.CreateDirectory(Path.Combine(folder, "streaming")).FullName;
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(folder, "persistent")).FullName;
        File.Copy(bundled, Path.Combine(Application.streamingAssetsPath, "testdb.db"));
        copy = Path.Combine(Application.persistentDataPath, "testdb.db");
        // The first image's texture is the picture the inserts are expected to store, as its PNG.
        scene.images = new[] { new Image { sprite = test.TexturetoSprite(new Texture2D(4, 4)) }, new Image() };
    }

    /// <summary>Each row's id, username, total and pict, in id order.</summary>
    List<object[]> Rows()
    {
        // Columns are read by name. id and total come back as 64-bit integers, which is why the
        // asserts use long.
        var rows = new List<object[]>();
        using (var connection = new SqliteConnection("URI=file:" + copy))
        {
            connection.Open();
            using (var command = new SqliteCommand("select * from tblplayer order by id", connection))
            using (SqliteDataReader reader = command.ExecuteReader())
                while (reader.Read())
                    rows.Add(new[] { reader["id"], reader["username"], reader["total"], reader["pict"] });
        }
        return rows;
    }

    void InsertNineRows()
    {
        scene.CheckFileDB();
        for (int i = 0; i < 9; i++)
            scene.InsertDatabase();
    }

    /// <summary>
    /// There are three steps. With the bundled file moved away, no copy is made. Once it is back,
    /// the copy matches byte for byte. An existing copy, even one that is not a database, is left
    /// untouched.
    /// </summary>
    [Fact]
    public void CheckFileDBCopiesTheBundledDatabaseOnlyWhenMissing()
    {
        string streamed = Path.Combine(Application.streamingAssetsPath, "testdb.db");
        File.Move(streamed, streamed + ".away");
        Output.Of(scene.CheckFileDB);
        Assert.False(File.Exists(copy));
        File.Move(streamed + ".away", streamed);
        Output.Of(scene.CheckFileDB);
        Assert.Equal(File.ReadAllBytes(bundled), File.ReadAllBytes(copy));
        File.WriteAllText(copy, "kept");
        Output.Of(scene.CheckFileDB);
        Assert.Equal("kept", File.ReadAllText(copy));
    }

    [Fact]
    public void InsertedPicturesAreReadBackOntoTheImages()
    {
        // Every one of the nine rows should hold the first image's PNG. ReadDatabaseFile should
        // then load nine textures and put the first two on the two images, in order.
        Output.Of(InsertNineRows);
        byte[] png = scene.images[0].sprite.texture.EncodeToPNG();
        List<object[]> rows = Rows();
        Assert.Equal(9, rows.Count);
        Assert.All(rows, row => Assert.Equal(png, row[3]));

        Output.Of(scene.ReadDatabaseFile);
        Assert.Equal(9, scene.tex2d.Count);
        Assert.All(scene.tex2d, texture => Assert.Equal(png, texture.EncodeToPNG()));
        Assert.Same(scene.tex2d[0], scene.images[0].sprite.texture);
        Assert.Same(scene.tex2d[1], scene.images[1].sprite.texture);
    }

    [Fact]
    public void UpdateRenamesRowNineAndDeleteRemovesRowEight()
    {
        Output.Of(() =>
        {
            InsertNineRows();
            scene.UpdateDatabase();
            scene.DeleteDatabase();
        });
        List<object[]> rows = Rows();
        // Nine inserts give ids 1 to 9. The update should rename only row 9, and the delete should
        // remove only row 8, leaving ids 1–7 and 9. Row 9 keeps its total of 789.
        Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6, 7, 9 }, rows.ConvertAll(row => (long)row[0]));
        Assert.Equal(new object[] { 9L, "updaterandname", 789L }, rows[7].Take(3));
        Assert.Equal(new object[] { 7L, "randomname", 789L }, rows[6].Take(3));
    }

    [Fact]
    public void TestcopyWritesACopyBesideTheBundledFile()
    {
        // The copy is expected to be copytestdb.db in the streaming folder, identical to the
        // bundled file.
        Output.Of(scene.testcopy);
        Assert.Equal(File.ReadAllBytes(bundled), File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "copytestdb.db")));
    }
}
