/*
 * Operations keyed by a file ID string: creating a directory for a new ID, listing and inspecting
 * its contents, validating, deleting and resolving full paths.
 */
using File = ZenvoNor.Model.DirectoryContents;
using ZenvoNor.WebConnector.Models.Responses.Files.v20130406;
using ZenvoNor.WebConnector.Models.Requests.Files;
using ZenvoNor.WebConnector.Models.Responses;

namespace ZenvoNor.WebConnector.Logics
{
    public interface IFileLogic : ILogic
    {
        /// <summary>
        /// ディレクトリ情報取得
        /// </summary>
        File GetDirectoryContents( string fileId );

        /// <summary>
        /// Returns a string and hands the new ID back through the out parameter.
        /// </summary>
        string CreateFileIdDirectory( out string fileId );

        void DeleteFile( string fileId );

        /// <summary>
        /// ファイルの検証
        /// </summary>
        void ValidateFileId( string fileId );

        FileList GetFileList( string fileId );

        string GetFullPath( string fileId , string file );

    }
}
