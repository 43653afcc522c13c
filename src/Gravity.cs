/*
 * Each Move call adds gravityForce to a downward speed and moves the CharacterController by it, so
 * the fall speeds up with every call.
 */
using UnityEngine;

public class Gravity : MonoBehaviour {

    public float gravityForce;

    public CharacterController cc;

    private Transform _transform;
    private Vector3 moveDirection = Vector3.zero;

    void Start (){
        _transform = transform;
        cc = GetComponent<CharacterController>();
    }

    void Move (){
        moveDirection.y -= gravityForce;
        cc.Move(moveDirection);
    }
}
