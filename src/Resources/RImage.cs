/*
 * Holds a bitmap together with an id, an origin and a Graphics bound to that bitmap, so callers
 * can draw into it through DrawImage and Clear. Set and newBitmap both replace the bitmap by
 * disposing the old one and its Graphics first and then making a new Graphics for the new one.
 * Dispose frees both and marks the instance as empty again, and Width and Height read the stored
 * size.
 */
using System;
using System.Drawing;

namespace Tetra_Master.Resources
{
    public sealed class RImage
    {
        /// <summary>
        /// Starts true and becomes false in Set, and Dispose sets it back to true; newBitmap leaves
        /// it as it was.
        /// </summary>
        public bool empty = true;
        public RImage() 
        { 
        }

        public RImage(int id, System.Drawing.Rectangle size, bool transparent, System.Drawing.Bitmap data)
        {
            Set(id, new System.Drawing.Point(0, 0), size, transparent, data);
        }

        public RImage(int id, System.Drawing.Point origin, System.Drawing.Rectangle size, bool transparent, System.Drawing.Bitmap data)
        {
            Set(id, origin, size, transparent, data);
        }

        /// <summary>
        /// The stored size always comes from the bitmap itself, so the _size argument is ignored.
        /// </summary>
        public void Set(int _id, System.Drawing.Point _origin, System.Drawing.Rectangle _size, bool _transparent, System.Drawing.Bitmap data)
        {
            Id = _id;
            Origin = _origin;
            mSize.Width = data.Width;
            mSize.Height = data.Height;
            Transparent = _transparent;

            // A bitmap already held is released before being replaced, together with the
            // Graphics made for it.
            if (mGraphics != null)
               mGraphics.Dispose();
            if(ImageData != null)
            {
               ImageData.Dispose();
               // This is here to ensure that after this loop where
               // hundreds of images are appended, everything is arranged
               // and removed
               System.GC.Collect();
            }

            ImageData = data;
            // The Graphics is made only after ImageData is assigned, so that it draws into the new
            // bitmap and not into the one just freed.
            mGraphics = System.Drawing.Graphics.FromImage(ImageData);
            empty = false;
        }

        public void Dispose()
        {
            mSize = new Rectangle();
            Origin = new Point();
            mGraphics.Dispose();
            ImageData.Dispose();
            System.GC.Collect();
            empty = true;
        }

        /// <summary>
        /// Makes a blank bitmap of the given size; unlike Set, it leaves Id, Origin, Transparent
        /// and empty unchanged.
        /// </summary>
        public void newBitmap(int width, int height)
        {
            if (ImageData != null)
                ImageData.Dispose();
            if (mGraphics != null)
                mGraphics.Dispose();
            System.GC.Collect();
            mSize.Width = width;
            mSize.Height = height;
            ImageData = new Bitmap(width, height);
            mGraphics = Graphics.FromImage(ImageData);
        }

        public void DrawImage(System.Drawing.Image image, int x, int y)
        {
            mGraphics.DrawImage(image, x, y);
        }

        public void Clear(System.Drawing.Color color)
        {
            mGraphics.Clear(color);
        }

        /// <summary>
        /// Bound to ImageData, so it has to be remade every time ImageData is replaced.
        /// </summary>
        private System.Drawing.Graphics mGraphics;

        public int Id;
        public System.Drawing.Rectangle mSize;
        public System.Drawing.Point Origin;
        public bool Transparent;
        public System.Drawing.Bitmap ImageData;


        /// <summary>
        /// Set fills mSize from the bitmap itself, so after Set this equals ImageData.Width.
        /// </summary>
        public int Width
        {
            get
            {
                return mSize.Width;
            }
        }
        public int Height
        {
            get
            {
                return mSize.Height;
            }
        }
    }
}
