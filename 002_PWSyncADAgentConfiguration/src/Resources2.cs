using System.Drawing;

/// <summary>
/// The image of the grids' image columns. The project holds no image: a blank placeholder.
/// </summary>
static class Resources2
{
    private static readonly Image image = new Bitmap(16, 16);

    internal static Image GetImage()
    {
        return image;
    }
}
