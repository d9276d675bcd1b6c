/*
 * Runs one randomly picked car across the scene in an endless loop. Each run hides all cars and
 * shows one. It places that car at the left or right end, facing the way it will drive, and tweens
 * its x to the other end over 10 s after a random 2–6 s delay. The tween's completion starts the
 * next run.
 */
using UnityEngine;
using DG.Tweening;

public class EnvironmentController : MonoBehaviour {

    int TotalCars = 3;

    public Transform[] cars = new Transform[3];

    Tween carTween;

    Transform carMoving;

    Vector3 leftPosition = new Vector3(-19.5f, 0, 10.37f);
    Vector3 rightPosition = new Vector3(76f, 0, 15.18f);

    int direction;

    void MoveCar()
    {
        for (int i = 0; i < TotalCars; i ++)
        {
            cars[i].gameObject.SetActive(false);
        }

        carMoving = cars[Random.Range(0, TotalCars)];

        carMoving.gameObject.SetActive(true);

        if (carTween != null)
            carTween.Kill();

        // A value of 1 starts the car at the left position heading right; 0 starts it at the
        // right, rotated 180° about y.
        direction = Random.Range(0, 2);

        float destination;

        if (direction == 1)
        {
            carMoving.position = leftPosition;
            carMoving.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            destination = rightPosition.x;
        }
        else
        {
            carMoving.position = rightPosition;
            carMoving.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            destination = leftPosition.x;
        }



        carTween = carMoving.DOLocalMoveX(destination, 10.0f).SetEase(Ease.InOutQuad).SetDelay(Random.Range(2, 6.0f)).OnComplete(() => 
        {
            MoveCar();
        });
    }

    // Use this for initialization
    void Start()
    {
        MoveCar();
    }

}
