using System;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// A user's rating on the web server (JSON): how many ratings were posted and the mean
    /// stars for speed and for ease (PostRating's StarsFast and StarsEase).
    /// </summary>
    public class WebRating
    {
        public int count;
        public double fast;
        public double ease;
    }
}
