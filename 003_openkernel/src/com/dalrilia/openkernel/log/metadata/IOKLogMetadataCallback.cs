/*
 * Declares a supplier of IOKLogMetadata, added through IOKLogService.AddMetadataCallback.
 */
namespace com.dalrilia.openkernel.log.metadata
{
    public interface IOKLogMetadataCallback
    {
        IOKLogMetadata GetMetadata();
    }
}
