/*
 * Tests the camera window against its test-pattern device: taking a photo, recording a short
 * video, and editing a photo's caption through the caption dialog. It also checks that the chosen
 * device and the window bounds are stored in the camera's registry section. Each test uses a new
 * site folder, so the first photo or video of location Loc1 is always number 1. The caption test
 * runs on its own thread, where a Windows Forms timer fills in the modal dialog and presses OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using com.PrineRex.WolfCameraPC;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.Camera
{
    public class CameraFormTests
    {
        /// <summary>
        /// Registry section where the camera stores its device name and its window place.
        /// </summary>
        private readonly WolfRegistry _camera = new WolfRegistry("WOLFCAMERA");

        /// <summary>A location in a new site folder.</summary>
        private static string Location()
        {
            return NewFolder() + "Loc1.loc";
        }

        private static string Folder(string loc)
        {
            // Keeps the trailing separator so that file names can be appended directly.
            return Path.GetDirectoryName(loc) + Path.DirectorySeparatorChar;
        }

        private static void AssertJpeg(string file)
        {
            using (Image img = Image.FromFile(file))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, img.RawFormat.Guid);
                Assert.Equal(new Size(640, 480), img.Size);
            }
        }

        [Fact]
        public void TakePhotoWritesTheNextPhotoNoteAndItsCaption()
        {
            string loc = Location();
            using (CameraForm form = new CameraForm(loc, false))
            {
                Raise(form, "btnCamera_Click");
                string photo = Folder(loc) + "Loc1_photo1.jpg";
                AssertJpeg(photo);
                DateTime time;
                // A photo that has just been taken has an empty caption.
                Assert.Equal("", Notes.GetPhotoCaption(photo, out time));
                Assert.Equal("Photo taken.", Field<Label>(form, "lblInfo").Text);
                // The caption button is enabled once there is a photo to caption.
                Assert.True(Field<Button>(form, "buttonCaption").Enabled);
            }
        }

        [Fact]
        public void StartThenStopRecordsTheNextVideoNoteWithThumbnailAndCaption()
        {
            string loc = Location();
            using (CameraForm form = new CameraForm(loc, true))
            {
                Raise(form, "btnStart_Click");
                // Recording runs for about 0.6 s before Stop is pressed.
                Thread.Sleep(600);
                Raise(form, "btnStop_Click");
                string video = Folder(loc) + "Loc1_video1.wmv";
                // The video is checked as raw bytes: a RIFF header, MJPG at offset 0x70, and a
                // 32-bit value of at least 5 at offset 0x30.
                byte[] data = File.ReadAllBytes(video);
                Assert.Equal("RIFF", Encoding.ASCII.GetString(data, 0, 4));
                Assert.Equal("MJPG", Encoding.ASCII.GetString(data, 0x70, 4));
                Assert.True(BitConverter.ToInt32(data, 0x30) >= 5);
                // The thumbnail path is derived from the video path by Notes.
                AssertJpeg(Notes.ThumbnailPathFromVideo(video));
                DateTime time;
                Assert.Equal("", Notes.GetVideoCaption(video, out time));
                Assert.Equal("Video stored.", Field<Label>(form, "lblInfo").Text);
            }
        }

        [Fact]
        public void TheCaptionButtonEditsTheCaptionOfTheLastPhoto()
        {
            string loc = Location();
            OnOwnThread(() =>
            {
                using (CameraForm form = new CameraForm(loc, false))
                using (System.Windows.Forms.Timer typist = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    Raise(form, "btnCamera_Click");
                    // Polls every 100 ms until the caption dialog is open, then stops itself,
                    // types the caption and presses OK; that closes the dialog and lets
                    // buttonCaption_Click return.
                    typist.Tick += (s, e) =>
                    {
                        Caption dialog = Application.OpenForms.OfType<Caption>().FirstOrDefault();
                        if (dialog != null)
                        {
                            typist.Stop();
                            Field<TextBox>(dialog, "textBoxCaption").Text = "North wall, damp corner";
                            Field<Button>(dialog, "buttonOK").PerformClick();
                        }
                    };
                    typist.Start();
                    Raise(form, "buttonCaption_Click");
                    // The form is topmost again after the dialog closes.
                    Assert.True(form.TopMost);
                }
            });
            DateTime time;
            // Read after the thread has ended and the form is disposed, which shows the caption is
            // stored with the photo.
            Assert.Equal("North wall, damp corner", Notes.GetPhotoCaption(Folder(loc) + "Loc1_photo1.jpg", out time));
        }

        [Fact]
        public void TheDeviceAndTheWindowPlaceAreRememberedForTheNextStart()
        {
            // Clearing DEVICE and STATE first shows that opening the form writes the chosen device
            // back.
            _camera.WriteRegistryItem("DEVICE", "");
            _camera.WriteRegistryItem("STATE", 0);
            using (CameraForm form = new CameraForm(Location(), false))
            {
                Assert.Equal("Test Pattern Camera", _camera.GetRegistryItem("DEVICE", ""));
                form.Show();
                // The reformat tick is raised by hand before the new bounds are set and the form
                // is closed.
                Raise(form, "timerReformat_Tick");
                form.Bounds = new Rectangle(40, 50, 700, 520);
                form.Close();
            }
            // Closing stores the position, the size and a STATE of 0 for the 700×520 window at
            // (40, 50).
            Assert.Equal(new object[] { 40, 50, 700, 520, 0 }, new[] { "XPOS", "YPOS", "XSIZE", "YSIZE", "STATE" }.Select(k => _camera.GetRegistryItem(k, -1)));
            using (CameraForm form = new CameraForm(Location(), false))
            {
                // A second form selects the remembered device and, after its own reformat tick,
                // restores the saved bounds.
                Assert.Equal("Test Pattern Camera", Field<ComboBox>(form, "cbVideoInputDevice").Text);
                Raise(form, "timerReformat_Tick");
                Assert.Equal(new Rectangle(40, 50, 700, 520), form.Bounds);
            }
        }
    }
}
