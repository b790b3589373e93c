using System;

using WELRENIX.GameData.Serializables;

/// <summary>
/// Root of Data/SecretDevInfo.xml: the debug menu opens only when this passcode matches
/// BuildInfo.DevelopmentBuild.
/// </summary>
[Serializable]
public class SecretDevInfo : IContainer
{
    public string DevelopmentBuildPasscode;
}
