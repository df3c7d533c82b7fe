namespace IXBEROEngine {
    public class State {
    }
}
