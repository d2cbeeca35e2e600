/*
 * Holds just the Guid of one uploaded image.
 */
using System;

namespace GarteLix.Models {
    public class ImageUploadedMD {
        public Guid Guid { get; set; } // guid
    }
}
