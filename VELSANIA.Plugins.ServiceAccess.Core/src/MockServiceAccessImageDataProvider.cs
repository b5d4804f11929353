/*
 * Supplies mock service-access screen image bytes by reading a PNG from the plugin's mock
 * static-values folder.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using VELSANIA.Core.DataProvider.Mock;
using Common.Util;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    /// <summary>
    /// Mock data provider for service access images.
    /// </summary>
    public class MockServiceAccessImageDataProvider : BaseMockDataProvider
    {
        public MockServiceAccessImageDataProvider() : base()
        {
        }

        public byte[] GetData()
        {
            try
            {
                // The path is built from the mock data root, then "Plugins/ServiceAccess", then
                // the static-values subpath, then the file name; any read failure is logged and an
                // empty array is returned, so callers get zero bytes rather than an exception.
                return File.ReadAllBytes(Path.Combine(Path.Combine(Path.Combine(MockDataManager.GetMockDataPath(), "Plugins/ServiceAccess"), MockDataJson.MOCK_STATIC_VALUES_PATH), "DemoServiceAccess.png"));
            }
            catch (Exception ex)
            {
                D.LogW("Unable to load image file: " + ex.ToString());
            }
            return new byte[] { };
        }

        /// <summary>
        /// Reads a whole file from the application's isolated storage in one call, sizing the read
        /// from the stream length cast to Int32.
        /// </summary>
        private byte[] ReadFileToBytes(String fileName)
        {
            using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream readStream = isolatedStorage.OpenFile(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    using (BinaryReader binaryReader = new BinaryReader(readStream))
                    {
                        return binaryReader.ReadBytes((int)readStream.Length);
                    }
                }
            }
        }
    }
}
