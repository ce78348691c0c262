/*
 * Property keys for InstanceManagerClass Get/SetProperty, numbered from 1, not zero.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_INSTANCE_MANAGER_PROPERTY_TYPE
    {
        NB_INSTANCE_MANAGER_PROPERTY_DRIVE_PROCESS_RUNNING = 1,
        NB_INSTANCE_MANAGER_PROPERTY_EXTERNAL_DEVICE_FOUND,
    }
}

#pragma warning restore 1591
