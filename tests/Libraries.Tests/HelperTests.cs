using System;
using System.Text;
using WELDAVIK.Cloud.Extention.Client.Helpers;
using WELDAVIK.Cloud.Extention.Client.Models;
using Xunit;

namespace Libraries.Tests
{
    public class HelperTests
    {
        [Theory]
        [InlineData(".jpg", "image/jpeg")]
        [InlineData(".PDF", "application/pdf")]
        [InlineData("zip", "application/zip")]
        [InlineData("", "application/octet-stream")]
        [InlineData(".unknown", "application/octet-stream")]
        public void MimeTypeComesFromTheExtension(string extension, string mimeType)
        {
            Assert.Equal(mimeType, MimeTypeMap.GetMimeType(extension));
        }

        [Fact]
        public void Base64PathIsOneUrlSafeSegment()
        {
            const string path = "a1b2/c3d4/Foto ÿ?>.jpg";

            string encoded = Base64Encoding.EncodeBase64(path);

            Assert.DoesNotContain("/", encoded);
            Assert.DoesNotContain("+", encoded);
            Assert.Equal(path, Encoding.UTF8.GetString(Convert.FromBase64String(encoded.Replace('-', '+').Replace('_', '/'))));
        }
    }
}
