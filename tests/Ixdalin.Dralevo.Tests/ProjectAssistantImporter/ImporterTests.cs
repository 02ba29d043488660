/*
 * Checks that DefaultReaderService.ReadCameras turns each unreadable project into a ReadException
 * whose message is the localized text for its cause. A missing file gives the file-stream error.
 * Plain text, cut-off XML and a camera element with only an ip attribute give the file-format
 * error.
 */
using System;
using System.IO;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Exceptions;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation;
using Xunit;

namespace Ixdalin.Dralevo.Tests.ProjectAssistantImporter
{
    public sealed class ImporterTests : IDisposable
    {
        private readonly string path = Path.GetTempFileName();

        public void Dispose() => File.Delete(this.path);

        [Theory]
        [InlineData(null, nameof(Strings.DefaultReaderService_Label_ErrorFileStream))]
        [InlineData("no project", nameof(Strings.DefaultReaderService_Label_ErrorFileFormat))]
        [InlineData("<project><camera ", nameof(Strings.DefaultReaderService_Label_ErrorFileFormat))]
        [InlineData("<project><camera ip=\"10.0.0.1\" /></project>", nameof(Strings.DefaultReaderService_Label_ErrorFileFormat))]
        public void AFileThatCannotBeReadGivesItsReason(string? content, string reason)
        {
            // The temp file already exists after construction, so it is deleted first; in the null
            // case ReadCameras then gets a path with no file.
            File.Delete(this.path);
            if (content != null)
            {
                File.WriteAllText(this.path, content);
            }

            var ex = Assert.Throws<ReadException>(() => new DefaultReaderService().ReadCameras(this.path, null));

            Assert.Equal(Strings.ResourceManager.GetString(reason), ex.Message);
        }
    }
}
