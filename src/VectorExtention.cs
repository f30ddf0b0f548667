/*
 * Extension methods that return a new Vector3 with one component replaced. For example, calling
 * UpX(2) on (1,3,4) gives (2,3,4), and the original vector is unchanged because Vector3 is a
 * struct.
 */
using UnityEngine;

public static class VectorExtention {

  public static Vector3 UpX(this Vector3 vec, float x) {
    return new Vector3(x, vec.y, vec.z);
  }

  public static Vector3 UpY(this Vector3 vec, float y) {
    return new Vector3(vec.x, y, vec.z);
  }

  public static Vector3 UpZ(this Vector3 vec, float z) {
    return new Vector3(vec.x, vec.y, z);
  }
}
