/*
 * Database entry pairing a movie with its preview; it is valid when the movie resource is, and
 * Unload releases both.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database
{
    public class MovieInfo : DatabaseItem<MovieInfo>
    {
        public ResourceAuto preview;
        public ResourceAuto movie;

        public void Unload()
        {
            this.preview.Unload();
            this.movie.Unload();
        }

        public bool IsValid()
        {
            return this.movie.IsValid();
        }
    }
}
