/*
 * Replaces the tags on a storage pool, which is found by disk array name, serial number and pool
 * name, and answers the pool in its v20130406 form. Only the body is checked; the route values go
 * to the lookups unchecked.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Base.Extensions;
using UpdateStoragePoolPropertyReq = ZenvoNor.WebConnector.Models.Requests.Storages.v20141225.UpdateStoragePoolProperty;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20130406;

namespace ZenvoNor.WebConnector.Api.StoragePools
{
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class UpdateStoragePoolProperty : WebOperationBase<StoragePool>
    {
        public string DiskArray { get; set; }

        public string SerialNumber { get; set; }

        public string StoragePool { get; set; }

        public UpdateStoragePoolPropertyReq Request { get; set; }

        public UpdateStoragePoolProperty(string diskArray, string storagePool, string serialNumber, UpdateStoragePoolPropertyReq req)
        {
            DiskArray = diskArray;
            StoragePool = storagePool;
            SerialNumber = serialNumber;

            Request = req;
        }

        /// <summary>
        /// Sets the pool's tags and answers the pool as it is then.
        /// </summary>
        internal override StoragePool InvokeImpl()
        {
            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }
            var storageLogic = LogicFactory.Get<IStorageLogic>();
            // Finds the disk array by name and serial number, then finds the pool within that
            // array. The pool's Identifier is the key the tag call needs.
            var pool = storageLogic.FindStoragePool(storageLogic.FindDiskArray(DiskArray, SerialNumber), StoragePool);
            // The request's tags are normalized before they are set on the pool by its identifier.
            Client.SetTagByStoragePoolId(pool.Identifier, Request.Tags.NormalizeTag());
            // Reads the pool again by the three route values so the response carries the newly set
            // tags.
            return storageLogic.GetStoragePool(DiskArray, SerialNumber, StoragePool);
        }
    }
}
