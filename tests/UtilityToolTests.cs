using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Text;
using CALVADOR.Library.Data;
using CALVADOR.Library.Utility;
using CALVADOR.Library.Web.TextEditorControl;
using Xunit;

namespace CALVADOR.Library.Tests
{
    public class UtilityToolTests
    {
        [Fact]
        public void SplitPageSplitsOnTheEditorsPageBreak()
        {
            string text = "<p>one</p>" + TextEditor.SPLIT_TEXT + "<p>two</p>" + TextEditor.SPLIT_TEXT;
            Assert.Equal(new[] { "<p>one</p>", "<p>two</p>", "" }, UtilityTool.SplitPage(text, TextEditor.SPLIT_TEXT));
            Assert.Equal(new[] { "no break" }, UtilityTool.SplitPage("no break", TextEditor.SPLIT_TEXT));
            Assert.Equal(new[] { "a,b" }, UtilityTool.SplitPage("a,b", ""));
        }

        [Fact]
        public void GetPropertyValueReadsANamedProperty()
        {
            Assert.Equal(5, UtilityTool.GetPropertyValue("hello", "Length"));
            Assert.Null(UtilityTool.GetPropertyValue("hello", "NoSuchProperty"));
        }

        [Fact]
        public void CreateObjectMakesAClassFromAnAssemblyFile()
        {
            string file = typeof(UtilityTool).Assembly.Location;
            object o = UtilityTool.CreateObject(file, "CALVADOR.Library.Utility.DialUpTools");
            Assert.Equal("CALVADOR.Library.Utility.DialUpTools", o.GetType().FullName);
            Assert.Null(UtilityTool.CreateObject(file, "CALVADOR.Library.NoSuchClass"));
        }

        [Fact]
        public void ConvertStringToDataBaseTypeParsesTheName()
        {
            Assert.Equal(DataBaseType.OLEDB, UtilityTool.ConvertStringToDataBaseType("OLEDB"));
            Assert.Throws<ArgumentException>(() => UtilityTool.ConvertStringToDataBaseType("Oracle"));
        }

        [Fact]
        public void DataCreatorRefusesATypeNoClassServes()
        {
            // The test assembly's App.config names MSSQL, which has no operator class.
            GeneralException ex = Assert.Throws<GeneralException>(() => DbOperatorFactory.CreateInstance());
            Assert.Equal(GeneralException.DataInitializationException, ex.ExceptionCode);
        }

        private static byte[] RedPng()
        {
            using (Bitmap bmp = new Bitmap(3, 2))
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.SetPixel(1, 1, Color.Red);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        [Fact]
        public void ReadResourceReadsImagesAndNamesFromAResourcesFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".resources");
            using (ResourceWriter writer = new ResourceWriter(file))
            {
                writer.AddResource("red", RedPng());
                writer.AddResource("other", new byte[] { 1 });
            }
            ArrayList names = UtilityTool.ReadResource(file);
            names.Sort();
            Assert.Equal(new ArrayList { "other", "red" }, names);
            Bitmap bmp = UtilityTool.ReadResource(file, "red");
            Assert.Equal(new Size(3, 2), bmp.Size);
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
            Assert.Null(UtilityTool.ReadResource(file, "missing"));
            Assert.Null(UtilityTool.ReadResource(file + ".none", "red"));
        }

        [Fact]
        public void ReadResourceReadsAnImageEmbeddedInAnAssembly()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(
                new AssemblyName("EmbeddedImages"), AssemblyBuilderAccess.Save, dir);
            ModuleBuilder mb = ab.DefineDynamicModule("EmbeddedImages.dll", "EmbeddedImages.dll");
            mb.DefineResource("Images.resources", "", ResourceAttributes.Public).AddResource("red", RedPng());
            ab.Save("EmbeddedImages.dll");

            Assembly assembly = Assembly.LoadFile(Path.Combine(dir, "EmbeddedImages.dll"));
            Bitmap bmp = UtilityTool.ReadResource("Images", "red", assembly);
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public void CreateChineseTextGivesGb2312Characters()
        {
            string text = UtilityTool.CreateChineseText(50);
            Assert.Equal(50, text.Length);
            byte[] bytes = Encoding.GetEncoding("gb2312").GetBytes(text);
            Assert.Equal(100, bytes.Length);
            for (int i = 0; i < bytes.Length; i += 2)
            {
                // Hanzi rows of GB2312 start at 0xB0; the trail byte lies in 0xA1..0xFE.
                Assert.InRange(bytes[i], 0xB0, 0xF7);
                Assert.InRange(bytes[i + 1], 0xA1, 0xFE);
                Assert.InRange(text[i / 2], '\u4E00', '\u9FFF');
            }
        }

        [Fact]
        public void LocalIPListsThisHostsAddresses()
        {
            Assert.NotEmpty(UtilityTool.LocalIP);
        }
    }
}
