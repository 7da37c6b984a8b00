/*
 * Wraps two Box folder calls: listing a folder's items, which come back as the entries of a list
 * response, and creating a folder under a parent given by id.
 */
using System.Collections.Generic;
using RestSharp;

namespace SelsaRix.UploaderStorage.BoxCom
{
    /// <summary>
    /// Box folder calls: list a folder's items, create a folder.
    /// </summary>
    public class BoxComAPI : CloudApi
    {
        public const string BaseUrl = "https://api.box.com/2.0/";

        public BoxComAPI(string token) : base(BaseUrl, token)
        {
        }

        public List<BoxComItem> GetFolderItems(string folderId)
        {
            // A missing response gives null rather than an empty list.
            return Execute<BoxComItemList>(Request($"folders/{folderId}/items", Method.GET))?.Entries;
        }

        public BoxComItem CreateFolder(string name, string parentFolderId)
        {
            return Execute<BoxComItem>(Request("folders", Method.POST, new { name, parent = new { id = parentFolderId } }));
        }
    }
}
