/*
 * Holds one card picture's file, detected box and rotation state. rotation is kept normalized and
 * drives rotateType, the turn applied to the image. originalRotation is the only member written to
 * JSON, and setting it also resets rotation. DistanceSquared and BinderDistance compare box
 * centres, the latter after mirroring this card across the page.
 */
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using Emgu.CV.Structure;

namespace Valrovex.PelritixLib
{
    public class CardImage
    {
        [JsonIgnore]
        public string fileName;
        private float _rotation;
        private float _originalRotation;
        [JsonIgnore]
        public RotatedBy rotatedBy;
        [JsonIgnore]
        public float Margin;
        [JsonIgnore]
        public bool modified;
        [JsonIgnore]
        public MCvBox2D box;

        public float DistanceSquared(CardImage other)
        {
            float y = other.box.center.X - box.center.X;
            float x = other.box.center.Y - box.center.Y;
            return x * x + y * y;
        }
        /// <summary>
        /// Mirrors this card's centre horizontally before measuring: with pageWidth 1000, a centre
        /// at X 200 maps to 800, so another card at X 790 on the same Y gives 100.
        /// </summary>
        public float BinderDistance(CardImage other, float pageWidth)
        {
            float y = other.box.center.X - (pageWidth - box.center.X);
            float x = other.box.center.Y - box.center.Y;
            return x * x + y * y;
        }

        [JsonIgnore]
        public float rotation
        {
            get { return _rotation; }
            set
            {
                _rotation = value;
                // Keeps the angle above -170 and at most 265: 270 becomes -90, and -180 becomes
                // 180.
                while (_rotation > 265)
                    _rotation -= 360;
                while (_rotation < -170)
                    _rotation += 360;
            }
        }

        public float originalRotation
        {
            get { return _originalRotation; }
            // Sets both fields directly, so a value loaded from JSON skips the normalization in
            // the rotation setter.
            set { _rotation= _originalRotation = value;}
        }

        [JsonIgnore]
        public RotateFlipType rotateType
        {
            get
            {
                // The cast truncates, so only angles that truncate to -90, 90 or 180 map to a
                // turn; 89.6 gives 89 and falls to no rotation.
                switch ((int)rotation)
                {
                    case -90:
                        return RotateFlipType.Rotate270FlipNone;
                    case 90:
                        return RotateFlipType.Rotate90FlipNone;
                    case 180:
                        return RotateFlipType.Rotate180FlipNone;
                    default:
                        break;
                }
                return RotateFlipType.RotateNoneFlipNone;
            }
        }

        public void SetRotatedByFromString(string rot)
        {
            // Matches are exact and case-sensitive; any other text, including null, gives
            // NotRotated.
            if (rot == "User")
                rotatedBy = RotatedBy.User;
            else if (rot == "Software")
                rotatedBy = RotatedBy.Software;
            else if (rot == "Database")
                rotatedBy = RotatedBy.Database;
            else
                rotatedBy = RotatedBy.NotRotated;
        }
        internal CardImage Copy()
        {
            // Carries over only the file name, rotation and rotatedBy; box, Margin, modified and
            // originalRotation start at their defaults.
            return new CardImage { fileName = fileName, _rotation = _rotation, rotatedBy = rotatedBy };
        }

    }

}
