/*
 * Declares the logging entry point. Components and groups are fetched by name under a root group,
 * and GetLogger pairs a component with a location given as a Type or a string. The service can
 * also be renamed and restricted to the local host, toggle console output, hold metadata callbacks
 * and create metadata with an initial capacity.
 */
using System;
using com.dalrilia.openkernel.log.metadata;

namespace com.dalrilia.openkernel.log
{
    public interface IOKLogService
    {
        IOKLogComponent GetComponent(string name);
        IOKLogGroup GetGroup(string name);
        IOKLogGroup GetRootGroup();
        IOKLogger GetLogger(IOKLogComponent component, Type location);
        IOKLogger GetLogger(IOKLogComponent component, string location);
        string GetName();
        bool IsRestrictedToLocalHost();
        void Reconfigure(string newName, bool restrictToLocalHost);
        void EnableConsoleLogging(bool enable);
        void AddMetadataCallback(IOKLogMetadataCallback callback);
        void RemoveMetadataCallback(IOKLogMetadataCallback callback);
        IOKLogMetadata GetMetadataInstance(int initialCapacity);
    }
}
