namespace Easy_Power.Properties
{
    using System;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Easy_Power.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        // Grey play button (48 x 48) shown while the function generator cannot be started.
        internal static Bitmap button_play_grey_x48
        {
            get
            {
                byte[] data = (byte[])ResourceManager.GetObject("button_play_grey_x48");
                return new Bitmap(new MemoryStream(data));
            }
        }
    }
}
