/*
 * Declares storage for items of type T, with async and sync variants of updates, avatar writes and
 * last-update writes, each reporting success as a bool. GetItemsSync returns List<UserItem> rather
 * than T. The avatar methods take a string when asynchronous but an ImageSource when synchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VorbestellAPP.ViewModels;


public interface IDataStore<T>
{
    Task<bool> AddNewItemAsync(string _strKeys, string _propdata);
    Task<bool> AddItemAsync(T item);
    Task<bool> UpdateItemAsync(T item);
    bool UpdateItemSync(T item);
    Task<bool> UpdateItemAsync(T item, string _propdata);
    Task<bool> DeleteItemAsync(string id);
    Task<T> GetItemAsync(string id);

    Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    List<UserItem> GetItemsSync(bool forceRefresh = false);

    Task<bool> UpdateAvatarAsync(string image, string id, string piHash);
    bool UpdateAvatarSync(Microsoft.Maui.Controls.ImageSource image, string id, string piHash);

    Task<bool> UpdateLastupdateAsync(string lastupdate, string key);
    bool UpdateLastupdateSync(string lastupdate, string key);
}
