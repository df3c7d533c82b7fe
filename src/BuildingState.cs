namespace IXBEROEngine {
    public enum BuildingState { NotPlaced, Constructing, Normal, Demolishing }
}
