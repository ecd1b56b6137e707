using System;
using System.Drawing;
using System.IO;
using GeneralSources.Resources;
using Xunit;

namespace GeneralSources.Tests
{
    public class ResourcesTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ResourcesTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        string Write(params string[] lines)
        {
            string file = Path.Combine(folder, "strings.csv");
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void ImageIsLoadedFromTheImageFolder()
        {
            using (Bitmap logo = new Bitmap(3, 2))
                logo.Save(Path.Combine(folder, "logo_de.png"));
            ResourceManager resources = new ResourceManager(Write("id;comment;Deutsch", "id;comment;de", "Image:Logo;;logo_de.png"), folder);

            using (Image image = resources.getImage("Logo", "Deutsch"))
                Assert.Equal(new Size(3, 2), image.Size);
        }
    }
}
