/*
 * Declares drive-type and speed-unit enums for the car, with explicit values starting at zero.
 */
namespace UnityStandardAssets.Vehicles.Car
{
    internal enum CarDriveType
    {
        FrontWheelDrive = 0,
        RearWheelDrive = 1,
        FourWheelDrive = 2
    }
        
    internal enum SpeedType
    {
        MPH = 0,
        KPH = 1
    }
}
