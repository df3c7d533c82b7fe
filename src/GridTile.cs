using UnityEngine;

namespace IXBEROEngine {
    public class GridTile : MonoBehaviour {
        public enum Status { Placed, Preview, Moving }

        public int gridSizeU;
        public int gridSizeV;
        public Status status;

        public void SetStatus(Status newStatus) {
            Status oldStatus = status;
            status = newStatus;
            gameObject.SendMessage("OnGridTileStatusChanged", oldStatus);
        }
    }
}
