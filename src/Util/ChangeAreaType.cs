namespace Util{
public enum ChangeAreaType {
    place,
    scene,
    local
}
}
