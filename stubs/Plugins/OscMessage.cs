// Stand-in for UnityOSC's OscMessage, named only by the OscMessageHandler delegate: a plain, empty stand-in.
public class OscMessage
{
}
