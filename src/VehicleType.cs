/// <summary>
/// Vehicle kinds, with NONE first so that it is the enum's default value of zero.
/// </summary>
public enum VehicleType
{
    NONE,
    
    SpeedingVehicle,
    SlowMovingVehicle,
    
    SlowThenFastVehicle,
    SlowThenSlowVehicle,

    TurnLeftVehicle,
    TurnRightVehicle,

    GoingForwardVehicle,
    GoingBackwardVehicle,

    PoliceVehicle,
    DeadVehicle,    
    Patrol,
}
