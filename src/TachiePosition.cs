public enum TachiePosition {
    LEFT,
    CENTER,
    RIGHT
}
