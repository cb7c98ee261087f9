/*
 * Reads audio properties, tag texts and embedded album art through TagLib for derived classes.
 * FillTagsOfCatalogItem writes sample rate, bit rate, duration, trimmed tag texts, genre, year,
 * track, tempo and a 60 by 60 JPEG thumbnail into a CatalogItem, falling back to the last path
 * segment as title. GetAlbumArtFromFilename turns the first embedded picture into a frozen WPF
 * BitmapSource by way of a GDI+ thumbnail and a GDI bitmap handle. Failures are caught rather than
 * thrown: the fill method logs them, the album-art method returns an empty frozen image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

using ZENVAREX.Contracts.DataTypes;

using TagLib;

using ImageFormat = System.Drawing.Imaging.ImageFormat;

namespace ZENVAREX.BackEnd.AbstractBaseClasses
{
  public abstract class FillTagsBase
  {
      /// <summary>
      /// Fills the item in place from the file at item.PathFileName; because exceptions are caught
      /// below, a failure partway leaves the item partly filled.
      /// </summary>
      protected void FillTagsOfCatalogItem(CatalogItem item)
      {
          try
          {
              var file = TagLib.File.Create(item.PathFileName);
              item.SampleRate = file.Properties.AudioSampleRate;
              item.BitRate = file.Properties.AudioBitrate;
              item.Duration = file.Properties.Duration.TotalSeconds;

              var tag = file.Tag;
              if (tag != null)
              {
                  // Text tags are trimmed, and null or empty ones become string.Empty, so within
                  // this branch Album, Artist and Title never end up null.
                  if (string.IsNullOrEmpty(tag.Album))
                      item.Album = string.Empty;
                  else
                      item.Album = tag.Album.Trim();

                  if (string.IsNullOrEmpty(tag.FirstPerformer))
                      item.Artist = string.Empty;
                  else
                      item.Artist = tag.FirstPerformer.Trim();

                  if (string.IsNullOrEmpty(tag.Title))
                      item.Title = string.Empty;
                  else
                      item.Title = tag.Title.Trim();

              // With no artist, title or album, the title falls back to the last path segment,
              // splitting on both separators; e.g. "C:\Music/a.mp3" gives "a.mp3".
              if (string.IsNullOrEmpty(item.Artist) && string.IsNullOrEmpty(item.Title) && string.IsNullOrEmpty(item.Album))
              {
                  string[] words = item.PathFileName.Split(new string[] { "\\", "/" }, StringSplitOptions.None);
                  item.Title = words[words.Length - 1];
              }

              // Only the first genre is kept; with none, Genre is left as it was.
              if (tag.Genres.Length > 0)
                  item.Genre = tag.Genres[0].Trim();

                  item.Year = Convert.ToInt32(tag.Year);
                  item.Track = Convert.ToInt32(tag.Track);

              // Tempo values above 500 are divided by 100 with integer division, e.g. 12850
              // becomes 128; values of 500 or less are stored unchanged.
              if (tag.BeatsPerMinute > 500)
                  item.BeatsPerMinute = Convert.ToInt32(tag.BeatsPerMinute) / 100;
              else
                  item.BeatsPerMinute = Convert.ToInt32(tag.BeatsPerMinute);

              // Art is taken only from the first picture and only if it has more than 4 bytes;
              // otherwise AlbumArtBytes is cleared to null. If ByteToImage returns null,
              // ImageToByte returns null as well.
              if (tag.Pictures.Length >= 1 && tag.Pictures[0].Data.Data.Length > 4)
                  using (Image thumbnail = ByteToImage(tag.Pictures[0].Data.Data))
                      item.AlbumArtBytes = ImageToByte(thumbnail);
              else
                  item.AlbumArtBytes = null;

              }
          else
          {
              // With no tag at all only the title is set, from the last path segment; the other
              // tag fields keep their previous values.
              string[] words = item.PathFileName.Split(new string[] { "\\", "/" }, StringSplitOptions.None);
              item.Title = words[words.Length - 1];
          }
      }


      catch (TagLib.CorruptFileException)
      {
          // The item's title is not replaced here, unlike the general catch below.
          AppConfig.Instance.MessageLogger.LogError("FillTagsBase.CorruptFileException at '{0}'",item.PathFileName);
      }
      catch (Exception exc)
      {
          // Any other failure is logged with its message, and the full path becomes the title.
          AppConfig.Instance.MessageLogger.LogError("FillTagsBase.Exception at '{0}' Message: {1}", item.PathFileName, exc.Message);
          item.Title = item.PathFileName;
      }
      }

      /// <summary>
      /// Returns an empty frozen BitmapImage when there is no tag or picture, or when anything
      /// throws. Freezing lets the result be used from threads other than the one that made it.
      /// </summary>
      protected BitmapSource GetAlbumArtFromFilename(string filename)
      {
          try
          {
              var file = TagLib.File.Create(filename);
              var tag = file.Tag;
              if (tag != null && tag.Pictures.Length >= 1)
              {
                  // If the picture bytes cannot be decoded, ByteToImage returns null, the
                  // conversion below throws, and the catch returns the empty image.
                  Image img = this.ByteToImage(tag.Pictures[0].Data.Data);
                  var source = this.ImageToBitmapSource(img);
                  img.Dispose();
                  source.Freeze();
                  return source;
              }
              var emptyImage = new BitmapImage();
              emptyImage.Freeze();
              return emptyImage;
          }
          catch (Exception )
          {
              var source = new BitmapImage();
              source.Freeze();
              return source;
          }
      }


      /// <summary>
      /// Copies the image into a GDI+ Bitmap for BitmapToBitmapSource and disposes that copy once
      /// it has been converted.
      /// </summary>
      private BitmapSource ImageToBitmapSource(Image image)
      {
          var bmp = new Bitmap(image);
          var src = this.BitmapToBitmapSource(bmp);

          bmp.Dispose();
          bmp = null;

          return src;
      }

      /// <summary>
      /// Frees the GDI bitmap handle that Bitmap.GetHbitmap creates; without this call each
      /// conversion would leave a GDI object behind.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("gdi32.dll")]
      private static extern bool DeleteObject(IntPtr hObject);

      /// <summary>
      /// Wraps the bitmap's GDI handle in a WPF BitmapSource scaled to 60 by 60, or returns null if
      /// the interop call raises Win32Exception.
      /// </summary>
      private BitmapSource BitmapToBitmapSource(Bitmap bitmap)
      {
          BitmapSource source = null;
          var hBitmap = bitmap.GetHbitmap();

          try
          {
              source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero,
              System.Windows.Int32Rect.Empty,
              BitmapSizeOptions.FromWidthAndHeight(60, 60));
         }
          catch (Win32Exception )
          {
              source = null;
          }
          finally
          {
              // The source holds its own copy, so the GDI handle is deleted at once.
              DeleteObject(hBitmap);
          }

          return source;
      }

      /// <summary>
      /// Decodes image bytes into a frozen BitmapImage. It returns null for 100 bytes or fewer, and
      /// also for data WPF cannot decode, which is logged with the file path.
      /// </summary>
      private BitmapImage ByteToBitmapImage(string pathFileName, byte[] imageBytes)
      {
          if (imageBytes.Length > 100)
          {
              try
              {
                  var ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
                  ms.Write(imageBytes, 0, imageBytes.Length);
                  ms.Position = 0;

                  var image = new BitmapImage();
                  image.BeginInit();
                  // OnLoad decodes the whole stream during EndInit, so the image no longer depends
                  // on the stream afterwards.
                  image.CacheOption = BitmapCacheOption.OnLoad;
                  image.StreamSource = ms;
                  image.EndInit();

                  image.Freeze();

                  return image;
              }
              catch (Exception ex) when (ex is FileFormatException || ex is NotSupportedException)
              {
                  AppConfig.Instance.MessageLogger.LogError("AlbumArt of file '{0}' is damaged!",pathFileName);
                  return null;
              }
          }
          return null;
    }

      /// <summary>
      /// Decodes the bytes through GDI+ and returns a 60 by 60 thumbnail, or null when
      /// Image.FromStream rejects the data with ArgumentException.
      /// </summary>
      private Image ByteToImage(byte[] imageBytes)
      {
          try
          {
              MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
              // The full image is let go once the thumbnail, which holds its own copy, is made.
              using (Image img = Image.FromStream(ms))
                  return img.GetThumbnailImage(60, 60, null, IntPtr.Zero);
          }
          catch (ArgumentException )
          {
              return null;
      }
    }

      /// <summary>
      /// Encodes the image as JPEG bytes; a null image gives null.
      /// </summary>
      private byte[] ImageToByte(Image image)
      {
          if (image != null)
          {
              MemoryStream ms = new MemoryStream();

              image.Save(ms, ImageFormat.Jpeg);
              return ms.ToArray();
          }
          else
          {
              return null;
          }
      }

  }
}
