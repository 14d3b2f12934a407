/*
 * Tests the Colors dialog after a fresh install. Each dialog test first saves a tile picture path
 * and an empty tile colour through COptions, then builds CFormColors. It then checks which radio
 * button is chosen, or what OK writes back. The last test saves a background colour without any
 * picture ever being set.
 */
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Xunit;

namespace JeuDeTaquin.Tests
{
	public class ColorsTests : FreshInstall
	{
		/// <summary>
		/// Options > Colors with that tile picture saved.
		/// </summary>
		CFormColors Colors(string strImageFile)
		{
			// These settings are saved before the form is built, so CFormColors reads them when it
			// is constructed. The stored path is absolute.
			COptions options = new COptions();
			options.SetImageTileFile(Path.GetFullPath(strImageFile));
			options.SetColorTile(Color.Empty);
			options.SaveColors();
			return new CFormColors();
		}

		RadioButton Radio(CFormColors form, string strText)
		{
			// The dialog's single GroupBox holds the radio buttons. Single fails the test if none,
			// or more than one, has that text.
			return form.Controls.OfType<GroupBox>().Single().Controls.OfType<RadioButton>().Single(r => strText == r.Text);
		}

		[Fact]
		public void AFileThatIsNotAPictureOpensInTileColorWithAnEmptyPreview()
		{
			// The file exists and has an image extension, but its content is plain text, so
			// loading it as a picture fails.
			File.WriteAllText("notapicture.png", "text");
			using(CFormColors form = Colors("notapicture.png"))
			{
				Assert.True(Radio(form, "Tile Color").Checked);
				PictureBox preview = form.Controls.OfType<GroupBox>().Single().Controls.OfType<PictureBox>().Single();
				// The preview has no picture, yet painting it must not throw.
				preview.DrawToBitmap(new Bitmap(preview.Width, preview.Height), preview.ClientRectangle);
			}
		}

		[Fact]
		public void GoingBackFromAPictureToTileColorIsAChange()
		{
			new Bitmap(8, 8).Save("picture.png", ImageFormat.Png);
			using(CFormColors form = Colors("picture.png"))
			{
				form.Show();
				Assert.True(Radio(form, "Tile Image").Checked);
				Radio(form, "Tile Color").Checked = true;
				form.Controls.OfType<Button>().Single(b => "OK" == b.Text).PerformClick();
				// Choosing Tile Color and OK after a picture counts as a change, and it saves an
				// empty picture path.
				Assert.True(form.IsColorChanged());
				Assert.Equal("", new COptions().GetImageTileFile());
			}
		}

		[Fact]
		public void TheBackgroundIsSavedWhenNoPictureWasEverSet()
		{
			COptions options = new COptions();
			options.SetColorBkgrnd(Color.Red);
			Assert.True(options.SaveColors());
			Assert.Equal(Color.Red.ToArgb(), new COptions().GetColorBkgrnd().ToArgb());
		}
	}
}
