/*
 * Covers the camera and photo scenes: switching and freezing the phone camera feed,
 * platform-specific image orientation, the webcam snapshot written as a PNG, stopping feeds when
 * the scene changes, the drag-and-drop photo puzzle, and the BestOf and Compare layouts. Textures
 * are compared by reference, and their Destroyed flag shows whether a replaced still was released.
 * Puzzle cells are 480 by 270 units on a 4 by 4 grid, and Drag turns a cell into its centre point.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PhotoTests : SceneTest
{
	/// <summary>
	/// Looked up again on every access, so it refers to the Photo object of whichever scene is
	/// current.
	/// </summary>
	static RawImage Photo => Named("Photo").GetComponent<RawImage>();

	[Fact]
	public void PhoneCameraFlipsSnapsRetriesAndKeepsThePhoto()
	{
		Program.Start("TakePhoto");
		Run("wait 0.1");
		WebCamTexture feed = Assert.IsType<WebCamTexture>(Photo.texture);
		Assert.Equal("Back Camera", feed.deviceName);

		Run("click Flip", "click Snap");
		Assert.Equal("Front Camera", feed.deviceName);
		// Snap replaces the live feed with a 1920 by 1080 still.
		Assert.Equal((1920, 1080), (Assert.IsType<Texture2D>(Photo.texture).width, Photo.texture.height));
		Texture firstShot = Photo.texture;
		Color[] frame = feed.GetPixels();
		Run("wait 0.1");
		// The pixels are identical 0.1 s later, so the feed is paused after a snap.
		Assert.Equal(frame, feed.GetPixels());

		Run("click Retry", "wait 0.1");
		Assert.Same(feed, Photo.texture);
		// Retry puts the same feed object back, and it produces new frames again.
		Assert.NotEqual(frame, feed.GetPixels());

		Run("click Snap");
		Texture photo = Photo.texture;
		// The second snap destroys the first still.
		Assert.True(firstShot.Destroyed);
		Run("click Next", "wait 0.02");
		// Next carries the latest still into the following scene without destroying it.
		Assert.Same(photo, Named("preservedImage").GetComponent<RawImage>().texture);
		Assert.False(photo.Destroyed);
		Assert.NotNull(Find<ImageSplitController>());
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, 180, -1)]
	[InlineData(RuntimePlatform.WindowsEditor, 0, 1)]
	public void CameraImageTurnsAndMirrorsPerPlatform(RuntimePlatform platform, float turn, float yScale)
	{
		Application.platform = platform;
		Program.Start("TakePhoto");
		// The 45 degree angle set before the first frame is overwritten, so the result comes only
		// from the platform check.
		Photo.transform.localEulerAngles = new Vector3(0, 0, 45);
		Run("wait 0.02");

		Assert.Equal(turn, Photo.transform.localEulerAngles.z);
		// X is mirrored on both platforms; Android also flips the y and z scale and turns the
		// image 180 degrees.
		Assert.Equal(new Vector3(-1, yScale, yScale), Photo.transform.localScale);
	}

	[Fact]
	public void WebcamShotFreezesTheMaterialAndWritesItsPng()
	{
		Program.Start("Webcam");
		Run("wait 0.02");
		Material material = Named("Screen").GetComponent<Renderer>().material;
		Assert.IsType<WebCamTexture>(material.mainTexture);

		// Deleting the file first ensures that the bytes read back come from this shot.
		File.Delete("../../test.png");
		Run("click Shot");
		Texture shot = Assert.IsType<Texture2D>(material.mainTexture);
		byte[] png = File.ReadAllBytes("../../test.png");
		// These are the PNG signature, followed by the IHDR width and height fields, each a
		// big-endian 32-bit value.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		Assert.Equal(new byte[] { 0, 0, 0, 64, 0, 0, 0, 48 }, png.Skip(16).Take(8));

		Run("click Live");
		Assert.IsType<WebCamTexture>(material.mainTexture);
		Run("click Shot");
		// Taking a new shot after going live destroys the previous still.
		Assert.True(shot.Destroyed);
	}

	[Fact]
	public void LeavingTheCameraScenesStopsTheirFeeds()
	{
		Program.Start("TakePhoto");
		Run("wait 0.02");
		WebCamTexture phoneFeed = (WebCamTexture)Photo.texture;
		Run("load Webcam", "wait 0.02");
		WebCamTexture webcamFeed = (WebCamTexture)Named("Screen").GetComponent<Renderer>().material.mainTexture;
		// Loading End stops both feeds, so their pixels no longer change.
		Run("load End");
		Color[][] frames = { phoneFeed.GetPixels(), webcamFeed.GetPixels() };
		Run("wait 0.1");

		Assert.Equal(frames, new[] { phoneFeed.GetPixels(), webcamFeed.GetPixels() });
	}

	[Fact]
	public void PuzzlePiecesGoToSolvedOnlyInTheirCellAndTheLastOneSwitchesScene()
	{
		Program.Start("Puzzle");
		Run("wait 0.04");
		Transform solved = Named("solved").transform;
		Transform unsolved = Named("unsolved").transform;
		Assert.Equal(16, unsolved.childCount);
		// A uvRect at y 0.5 with quarter height covers the third quarter of the texture, which
		// matches row 2.
		Assert.Contains(Enumerable.Range(0, 16).Select(unsolved.GetChild), p => p.GetComponent<RawImage>().uvRect.Equals(new Rect(.75f, .5f, .25f, .25f)) && p.GetComponent<PictureSolvePosition>().yPosition == 2);

		for (int left = 16; left > 0; left--)
		{
			// Always takes the last unsolved child, because each solved piece leaves this parent.
			Transform piece = unsolved.GetChild(unsolved.childCount - 1);
			PictureSolvePosition cell = piece.GetComponent<PictureSolvePosition>();
			int solvedBefore = solved.childCount;
			// A drop one column off, with 3 wrapping to 0, must leave the piece unsolved.
			Drag(piece, (cell.xPosition + 1) % 4, cell.yPosition);
			Assert.Same(unsolved, piece.parent);
			Assert.Equal(solvedBefore, solved.childCount);

			Drag(piece, cell.xPosition, cell.yPosition);
			Assert.Null(piece.GetComponent<DragAndDropImage>());
			// Only the sixteenth correct drop switches to the GameController scene, so that
			// piece's position is not checked.
			Assert.Equal(left == 1, Find<GameController>() != null);

			if (left > 1)
			{
				Assert.Same(solved, piece.parent);
				// For example, cell (3, 2) is centred at (1680, 675).
				Assert.Equal(new Vector3(cell.xPosition * 480 + 240, cell.yPosition * 270 + 135), piece.position);
			}
		}
	}

	static void Drag(Transform piece, int column, int row)
	{
		// Invariant formatting keeps the decimal separator a period in every culture.
		Run(FormattableString.Invariant($"drag {piece.position.x} {piece.position.y} {column * 480 + 240} {row * 270 + 135}"));
	}

	[Fact]
	public void BestOfShowsThreeDifferentPhotosInThreeQuadrants()
	{
		Program.Start("BestOf");
		Run("wait 0.02");
		// The first three RawImages found are the source photos and the rest are copies placed by
		// the scene, which the Compare test's Take(3) confirms.
		RawImage[] copies = Object.FindObjectsOfType<RawImage>().Skip(3).ToArray();

		// Each copy is half of 1920 by 1080 and sits in the upper-left, upper-right or
		// lower-middle quarter.
		Assert.Equal(new[] { new Vector2(-480, 270), new Vector2(480, 270), new Vector2(0, -270) }, copies.Select(c => ((RectTransform)c.transform).anchoredPosition));
		Assert.All(copies, c => Assert.Equal(new Vector2(960, 540), ((RectTransform)c.transform).sizeDelta));
		Assert.Equal(3, copies.Select(c => c.texture).Distinct().Count());
	}

	[Fact]
	public void CompareShowsTheFirstTwoPhotosSideBySideAndTheRestOffScreen()
	{
		Program.Start("Compare");
		Run("wait 0.02");
		RawImage[] copies = Object.FindObjectsOfType<RawImage>().Skip(3).ToArray();

		// The third copy is pushed out to x 4800, far off screen.
		Assert.Equal(new[] { -480f, 480, 4800 }, copies.Select(c => ((RectTransform)c.transform).anchoredPosition.x));
		Assert.Equal(Object.FindObjectsOfType<RawImage>().Take(3).Select(i => i.texture), copies.Select(c => c.texture));
	}
}
