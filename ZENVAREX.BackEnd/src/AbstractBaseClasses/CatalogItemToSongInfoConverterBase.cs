/*
 * Builds a SongInfo from a CatalogItem for derived classes by copying path, album, artist, bit
 * rate, gain, sample rate and title one to one.
 */
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.AbstractBaseClasses
{
  public abstract class CatalogItemToSongInfoConverterBase
  {
      protected SongInfo GetSongInfoFromCatalogItem(CatalogItem catalogItem)
      {
          // Nested initializers such as CueIn = { InBytes = ... } set members on the CueIn, CueOut
          // and Duration objects SongInfo already holds instead of assigning new ones, so cue
          // points go in as bytes and duration as seconds.
          var songInfo = new SongInfo(catalogItem.PathFileName)
          {
              Album = catalogItem.Album,
              Artist = catalogItem.Artist,
              BitRate = catalogItem.BitRate,
              CueIn = { InBytes = catalogItem.CueInInBytes },
              CueOut = { InBytes = catalogItem.CueOutInBytes },
              Duration = { InSeconds = catalogItem.Duration },
              GainFactor = catalogItem.GainFactor,
              SampleRate = catalogItem.SampleRate,
              Title = catalogItem.Title,
          };
          return songInfo;
      }
   }
}
