/*
 * Kitchen behaviour tests that build each appliance or food, act on it with drops, finger gestures
 * and timed `Engine.Run` steps, then check the state left behind. The checks cover component
 * fields, active views, animator state, clips recorded in `AudioSource.played`, and where pooled
 * objects end up. Foods go through the `Food` helper so they have settled before anything picks
 * them up. Several tests chain appliances, for example a pot filled and then put on a stove, in an
 * oven, on a plate or under the tap. In those tests each step depends on the state the step before
 * left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KitchenTests : StageTest
{
    /// <summary>
    /// Every test position has depth 0. Height defaults to 1, so `At(8f)` is (8, 1, 0).
    /// </summary>
    static Vector3 At(float x, float y = 1f) { return new Vector3(x, y, 0f); }

    /// <summary>
    /// Reads the animator state name on the character's interactable view, the value compared with
    /// names such as "Cat Eating".
    /// </summary>
    static string State(Character c) { return c.GetComponent<Interactable>().View.GetComponent<Animator>().currentState; }

    /// <summary>A food in its dispenser, settled there before a finger takes it.</summary>
    static Interactable Food(RecipeIngredients food, float x, InteractableType type = InteractableType.COOKING_INGREDIENT)
    {
        // Food is spawned by the enum's name and carries the enum itself, so the receivers below
        // can tell one ingredient from another.
        Interactable item = Scene(() => Kitchen.Food(food.ToString(), At(x), type, food));
        // The 0.3 s pause lets the new food come to rest before any drop or drag moves it.
        Engine.Run(0.3f);
        return item;
    }

    [Fact]
    public void CatFoodFillsThePlateAndACatOnItEatsUntilItIsEmpty()
    {
        // The plate is built knowing this bag, which is the item it refills from.
        Interactable bag = Scene(() => Kitchen.Item("CatFood", At(8f), InteractableType.CAT_FOOD));
        CatPlate_FoodReceiver plate = Scene(() => Kitchen.CatPlate(At(11f, 0.8f), bag));
        Character cat = Scene(() => Props.Character("Cat", CharacterType.Cat, GameScene.Room(), At(13f)));

        DropOn(bag, plate);
        Engine.Run(1f);
        Assert.True(plate.isFullOfFood);
        // Full scale (1, 1, 1) on the content marks a full plate.
        Assert.Equal(Vector3.one, plate.CatPlateContent.localScale);
        Assert.Contains(SceneSound.instance.CatFoodRefill, AudioSource.played);

        // The cat is dropped on the plate's capture area rather than on the plate itself.
        DropOn(cat.GetComponent<Interactable>(), plate.captureCatPlate);
        Assert.Equal("Cat Eating", State(cat));
        Assert.Contains(SceneSound.instance.CharacterEating, AudioSource.played);
        // After 4.5 s of eating the plate is no longer full, its content is at half width (0.5)
        // and the cat is back to sitting idle.
        Engine.Run(4.5f);
        Assert.False(plate.isFullOfFood);
        Assert.Equal(0.5f, plate.CatPlateContent.localScale.x, 2);
        Assert.Equal("Cat Idle Sit", State(cat));
    }

    [Fact]
    public void IngredientsColourThePotUpToThreeServingsAndBreadIsRefused()
    {
        PotReceiver pot = Scene(() => Kitchen.Pot(At(11f)));
        CookedDish dish = pot.CoockedDishInstance;
        // Four foods are dropped, but the servings stop at three. The mix of red, green and other
        // foods gives the cream colour, not red or green.
        var foods = new[] { RecipeIngredients.TOMATO, RecipeIngredients.LETTUCE, RecipeIngredients.EGG, RecipeIngredients.APPLE };
        for (int i = 0; i < foods.Length; i++)
        {
            Interactable item = Food(foods[i], 6f + i);
            DropOn(item, pot);
            // An accepted food is moved under the group of its parent cluster, which shows the pot
            // took it.
            Assert.Same(item.InteractableCluster.ParentCluster.ClusterGroup, item.transform.parent);
        }
        Assert.Equal(3, dish.numServings);
        Assert.True(dish.creamContent.activeSelf && !dish.redContent.activeSelf && !dish.greenContent.activeSelf);
        // The dish content is at full height after these drops, and the pot reports that it has
        // content.
        Assert.Equal(1f, dish.cookedDishContent.localScale.y, 3);
        Assert.True(dish.interactableServing.hasContent);

        // Bread is refused. It stays active and is not left busy, so it can still be picked up.
        Interactable bread = Food(RecipeIngredients.BREAD, 10f);
        DropOn(bread, pot);
        Assert.True(bread.gameObject.activeSelf);
        Assert.False(bread.GetBusy());
    }

    [Fact]
    public void PotOnTheStoveSteamsWhileItHoldsFoodAndStopsWhenTakenOff()
    {
        PotReceiver pot = Scene(() => Kitchen.Pot(At(8f)));
        // The stove gets this pot and no pan.
        CookerSteam stove = Scene(() => Kitchen.Stove(At(11.5f, 0.6f), pot, null));
        // The pot needs food before it goes on the stove, so that there is something to steam.
        DropOn(Food(RecipeIngredients.TOMATO, 10f), pot);

        DropOn(pot.potInteractable, stove);
        Assert.True(pot.potInteractable.InteractableStorable.IsStored);
        Engine.Run(3f);
        Assert.True(pot.steamParticles.isPlaying);
        // The cooking sound is looked up among the sound kit's sources as the one that is playing.
        // `First` throws if none is, which fails the test.
        AudioSource sizzle = GameManager.instance.soundKit.GetComponents<AudioSource>().First(s => s.clip == SceneSound.instance.Cooking && s.isPlaying);
        Assert.True(sizzle.loop);

        // Dragging the pot off the stove must stop the steam and free that source, or at least
        // stop it playing the cooking clip.
        Play.DragAndDrop(pot.potInteractable.transform.position, At(8f, 2f));
        Assert.False(pot.steamParticles.isPlaying);
        Assert.False(sizzle.isPlaying && sizzle.clip == SceneSound.instance.Cooking);
    }

    [Fact]
    public void PanFriesAnEggGivesItBackAndAnEggThrownAwayIsRawAgain()
    {
        PanCluster pan = Scene(() => Kitchen.Pan(At(11f)));
        // This stove gets only a pan. Building it stores the pan on it straight away, as the next
        // assertion checks.
        Scene(() => Kitchen.Stove(At(11.5f, 0.6f), null, pan));
        Assert.True(pan.Interactable.InteractableStorable.IsStored);
        Interactable egg = Scene(() => Kitchen.Egg(At(8f)));
        Engine.Run(0.3f);
        PanReceiver receiver = pan.Interactable.GetComponentInChildren<PanReceiver>();

        // Dropping the egg on the pan's receiver swaps the raw view for the fried one and puts the
        // egg in the pan's container. The cluster touch detector then replaces the pan's own
        // detector, and the pan steams.
        DropOn(egg, receiver);
        EggIngredient fried = egg.GetComponent<EggIngredient>();
        Assert.True(fried.friedEggView.activeSelf && !fried.rawEggView.activeSelf);
        Assert.Same(egg.gameObject, pan.Interactable.interactableContainer.content);
        Assert.True(pan.TouchDetectorCluster.activeSelf && !pan.TouchDetectorPan.activeSelf);
        Assert.True(pan.steamParticles.isPlaying);

        // Dragging from the cluster detector takes the egg out. After one second the container is
        // empty, the detectors are swapped back and the steam has stopped.
        Play.DragAndDrop(pan.TouchDetectorCluster.transform.position, At(8f, 2f));
        Engine.Run(1f);
        Assert.Null(pan.Interactable.interactableContainer.content);
        Assert.True(pan.TouchDetectorPan.activeSelf && !pan.TouchDetectorCluster.activeSelf);
        Assert.False(pan.steamParticles.isPlaying);

        // Disposing of the fried egg resets it to the raw view.
        egg.InteractableDisposable.Dispose();
        Assert.True(fried.rawEggView.activeSelf && !fried.friedEggView.activeSelf);

        Interactable pasta = Scene(() => Kitchen.Pasta(At(9f)));
        Engine.Run(0.3f);
        // Pasta in the same pan shows as boiled and is allowed to be eaten.
        DropOn(pasta, receiver);
        Assert.True(pasta.GetComponent<SpaghettiIngredient>().boiledPastaView.activeSelf);
        Assert.True(pasta.GetComponent<InteractableEdible>().allowToEat);
    }

    [Fact]
    public void PotInTheOvenLightsItClosesTheDoorAndRingsAfterTwoSeconds()
    {
        PotReceiver pot = Scene(() => Kitchen.Pot(At(8f)));
        Cooker oven = Scene(() => Kitchen.Oven(At(11.5f, 0.6f)));
        // The first tap opens the oven door so that the pot can go in.
        Play.Tap(oven.OvenDoor.transform.position);
        DropOn(Food(RecipeIngredients.TOMATO, 10f), pot);

        // Putting the pot in lights the oven and closes the door. After 2 s the finished sound
        // plays and the light goes out.
        DropOn(pot.potInteractable, oven);
        Assert.True(oven.OvenLight.activeSelf);
        Assert.False(oven.OvenDoor.GetIfDoorOpen());
        Engine.Run(2f);
        Assert.Contains(SceneSound.instance.OnOvenFinished, AudioSource.played);
        Assert.False(oven.OvenLight.activeSelf);

        // The door has to be tapped open again before the pot can be dragged out and stop being
        // stored.
        Play.Tap(oven.OvenDoor.transform.position);
        Assert.True(oven.OvenDoor.GetIfDoorOpen());
        Play.DragAndDrop(pot.potInteractable.transform.position, At(8f, 2f));
        Assert.False(pot.potInteractable.InteractableStorable.IsStored);
    }

    [Fact]
    public void PotServedOnAPlatePutsAPooledDishOnItAndLosesAServing()
    {
        PotReceiver pot = Scene(() => Kitchen.Pot(At(8f)));
        SandwichReceiver plate = Scene(() => Kitchen.Plate(At(11f)));
        Interactable tomato = Food(RecipeIngredients.TOMATO, 10f);
        DropOn(tomato, pot);
        // The apple is typed as fruit, yet the pot still accepts it, giving two servings.
        Interactable apple = Food(RecipeIngredients.APPLE, 9f, InteractableType.FRUIT);
        DropOn(apple, pot);

        // `Below` sets the finger under the plate, so that the pot, drawn above the finger, lands
        // on it.
        Play.DragAndDrop(pot.potInteractable.transform.position, Play.Below(plate.transform.position));
        Engine.Run(1f);
        // Serving takes a dish from the pool and uses one serving: 2 − 1 = 1 is left in the pot.
        CookedDish served = plate.Interactable.interactableContainer.content.GetComponent<CookedDish>();
        Assert.True(served.creamContent.activeSelf && !served.redContent.activeSelf);
        Assert.Equal(1, pot.CoockedDishInstance.numServings);
        Assert.Contains(SceneSound.instance.Dish, AudioSource.played);
    }

    [Fact]
    public void EmptyDishPoolLeavesThePlateEmptyWithoutErrors()
    {
        PotReceiver pot = Scene(() => Kitchen.Pot(At(8f)));
        SandwichReceiver plate = Scene(() => Kitchen.Plate(At(11f)));
        // Marking every pooled dish as already on a dish leaves no dish free to serve.
        foreach (CookedDish dish in plate.cookedDishPool.cookedDishes) dish.isOnDish = true;
        Interactable tomato = Food(RecipeIngredients.TOMATO, 10f);
        DropOn(tomato, pot);

        Play.DragAndDrop(pot.potInteractable.transform.position, Play.Below(plate.transform.position));
        // With no free dish, serving must log no errors and leave the plate's container empty.
        Assert.Empty(Engine.errors);
        Assert.Null(plate.Interactable.interactableContainer.content);
    }

    [Fact]
    public void PlatedDishDroppedOffAnyReceiverGoesBackToThePoolInSmoke()
    {
        PotReceiver pot = Scene(() => Kitchen.Pot(At(8f)));
        SandwichReceiver plate = Scene(() => Kitchen.Plate(At(11f)));
        Interactable tomato = Food(RecipeIngredients.TOMATO, 10f);
        DropOn(tomato, pot);
        Play.DragAndDrop(pot.potInteractable.transform.position, Play.Below(plate.transform.position));
        Engine.Run(1f);
        CookedDish served = plate.Interactable.interactableContainer.content.GetComponent<CookedDish>();

        // The plated dish is picked up through the sandwich cluster's touch detector, not through
        // the plate.
        GameObject touch = plate.SandwichCluster.GetComponent<SandwichCluster>().TouchDetectorCluster;
        // It is dropped over empty space at (7, 2), away from any receiver.
        Play.DragAndDrop(touch.transform.position, At(7f, 2f));
        Assert.Contains(SceneSound.instance.OnSmoke, AudioSource.played);
        // The dish goes back inactive under the pool's transform and is no longer marked as on a
        // dish.
        Assert.False(served.gameObject.activeSelf);
        Assert.Same(plate.cookedDishPool.transform, served.transform.parent);
        Assert.False(served.isOnDish);
        Assert.Null(plate.Interactable.interactableContainer.content);
    }

    [Fact]
    public void IngredientsStackASandwichOfSevenLayersThatIsEatenAndGoesBackToItsPool()
    {
        SandwichReceiver plate = Scene(() => Kitchen.Plate(At(11f)));
        // The son stands 1.5 units forward in depth, the position the comment below calls the back
        // of the room.
        Character son = Scene(() => GameScene.Member("Son", CharacterType.Kid_Male, GameScene.Room(), At(7f) + Vector3.forward * 1.5f));
        Interactable bread = Food(RecipeIngredients.BREAD, 9f), tomato = Food(RecipeIngredients.TOMATO, 13f);
        // Eight drops alternate bread on even `i` and tomato on odd `i`. That is four of each, but
        // only seven slices show, so the eighth drop is not stacked.
        for (int i = 0; i < 8; i++) DropOn(i % 2 == 0 ? bread : tomato, plate);
        SandwichRecipe sandwich = plate.Interactable.interactableContainer.content.GetComponent<SandwichRecipe>();
        Assert.Equal(7, sandwich.BreadSlices.Count(s => s.gameObject.activeSelf) + sandwich.TomatoSlices.Count(s => s.gameObject.activeSelf));

        GameObject touch = plate.SandwichCluster.GetComponent<SandwichCluster>().TouchDetectorCluster;
        Play.Drag(touch.transform.position, Play.Below(son.HeadPivot.position));
        // The sandwich, taken from the plate at the back of the room, shows off the head: the finger makes up for it.
        Play.MoveTo(Play.Below(son.HeadPivot.position) + son.HeadPivot.position - sandwich.transform.position);
        // While it is held near the head, the sandwich is parented to the current room.
        Assert.Same(SceneController.instance.GetActualRoom().transform, sandwich.transform.parent);
        Play.Release();
        // Releasing it at the head plays the eating sound. After one second the sandwich is
        // inactive, back under its pool, with every bread slice hidden.
        Assert.Contains(SceneSound.instance.CharacterEating, AudioSource.played);
        Engine.Run(1f);
        Assert.False(sandwich.gameObject.activeSelf);
        Assert.Same(plate.SandwichPool.transform, sandwich.transform.parent);
        Assert.DoesNotContain(sandwich.BreadSlices, s => s.gameObject.activeSelf);
    }

    [Fact]
    public void CakeGoesOnAnEmptyPlateAndFruitNotOnAFullOne()
    {
        SandwichReceiver plate = Scene(() => Kitchen.Plate(At(11f)));
        // The cake carries an `InteractableCluster`, so it can go under the plate's cluster group.
        Interactable cake = Scene(() => Kitchen.Item("Cake", At(9f), InteractableType.CAKE, typeof(InteractableCluster)));
        Interactable pear = Food(RecipeIngredients.PEAR, 8f, InteractableType.FRUIT);
        DropOn(cake, plate);
        Assert.Same(cake.gameObject, plate.Interactable.interactableContainer.content);
        Assert.Same(plate.SandwichCluster.ClusterGroup, cake.transform.parent);

        // The plate already holds the cake, so the pear is refused: the content stays the cake and
        // the pear is not reparented.
        DropOn(pear, plate);
        Assert.Same(cake.gameObject, plate.Interactable.interactableContainer.content);
        Assert.NotSame(plate.SandwichCluster.ClusterGroup, pear.transform.parent);
    }

    [Fact]
    public void BreadInTheToasterGoesDownSteamsPopsUpAndCanBeTakenOut()
    {
        Toaster toaster = Scene(() => Kitchen.Toaster(At(11f)));
        Interactable bread = Food(RecipeIngredients.BREAD, 8f);
        DropOn(bread, toaster);
        Assert.False(toaster.isEmpty);
        // At 1.3 s the button is down at −0.2, the steam plays and the down sound has played.
        Engine.Run(1.3f);
        Assert.Equal(-0.2f, toaster.toasterButton.localPosition.y, 2);
        Assert.True(toaster.steamParticles.isPlaying);
        Assert.Contains(SceneSound.instance.ToasterDown, AudioSource.played);
        // At 3.1 s in all the toast has popped up, the steam has stopped and the bread is no
        // longer busy.
        Engine.Run(1.8f);
        Assert.Contains(SceneSound.instance.ToasterUp, AudioSource.played);
        Assert.False(toaster.steamParticles.isPlaying);
        Assert.False(bread.GetBusy());

        // Taking the bread out through the toaster's touch detector empties the toaster and
        // detaches the bread from any parent cluster.
        Play.DragAndDrop(toaster.touchDetectorToaster.transform.position, At(8f, 2f));
        Assert.True(toaster.isEmpty);
        Assert.Null(bread.InteractableCluster.ParentCluster);
    }

    [Fact]
    public void TapRunsTheWaterAsARoomSoundAndUnderItAPotIsWashedAndAJugRefilled()
    {
        KitchenTap tap = Scene(() => Kitchen.Tap(At(11f, 2.5f)));
        PotReceiver pot = Scene(() => Kitchen.Pot(At(8f)));
        Jug jug = Scene(() => Kitchen.Jug(At(9f)));
        InteractableDrinkable glass = Scene(() => Kitchen.Glass(At(12.5f)));
        Interactable tomato = Food(RecipeIngredients.TOMATO, 10f);
        DropOn(tomato, pot);
        // One pour into the glass, held for 1 s, leaves the jug at half height (0.5). The refill
        // below then has something to restore.
        Play.Drag(jug.transform.position, Play.Below(glass.transform.position + Vector3.up * 0.4f));
        Engine.Run(1f);
        Play.MoveTo(At(9f, 2f));
        Play.Release();
        Assert.Equal(0.5f, jug.JugContent.transform.localScale.y);

        Play.Tap(tap.transform.position);
        Assert.True(tap.IsRunningWater && tap.Water.activeSelf);
        // The running water must be exactly one looping source in the room's audio sources, not a
        // global sound.
        Assert.Single(SceneController.instance.GetRoom(1).RoomAudioSources, s => s.clip == SceneSound.instance.RunningWater && s.loop);

        // A pot put under the running tap is washed: it loses its content and its servings drop to
        // 0.
        DropOn(pot.potInteractable, tap.KitchenReceiver);
        Assert.False(pot.potInteractable.GetComponent<InteractableServing>().hasContent);
        Assert.Equal(0, pot.CoockedDishInstance.numServings);
        // A jug put under the tap is refilled to full scale and plays the refill sound.
        DropOn(jug.GetComponent<Interactable>(), tap.KitchenReceiver);
        Assert.Equal(Vector3.one, jug.JugContent.transform.localScale);
        Assert.Contains(SceneSound.instance.JarRefill, AudioSource.played);

        Play.Tap(tap.transform.position);
        Assert.False(tap.IsRunningWater);
        // Turning the tap off removes the water from the room's sources, leaving the list empty.
        Assert.Empty(SceneController.instance.GetRoom(1).RoomAudioSources);
    }

    [Fact]
    public void JugPoursIntoGlassesAndIsEmptyAfterThree()
    {
        Jug jug = Scene(() => Kitchen.Jug(At(8f)));
        InteractableDrinkable[] glasses = { Scene(() => Kitchen.Glass(At(10.5f))), Scene(() => Kitchen.Glass(At(11.5f))), Scene(() => Kitchen.Glass(At(12.5f))) };
        Engine.Run(0.5f);
        foreach (InteractableDrinkable glass in glasses)
        {
            Play.Drag(jug.transform.position, Play.Below(glass.transform.position + Vector3.up * 0.4f));
            // While held above a glass the jug tilts, its view rotated between 20° and 45° on z.
            Assert.InRange(jug.GetComponent<Interactable>().View.transform.localEulerAngles.z, 20f, 45f);
            Engine.Run(1f);
            Play.MoveTo(At(7f, 2f));
            // Each pour fills its glass. After the third pour the jug's content is hidden and it
            // has nothing left to serve.
            Play.Release();
            Assert.True(glass.juiceContent.activeSelf && glass.contentGroup.gameObject.activeSelf);
        }
        Assert.False(jug.JugContent.activeSelf);
        Assert.False(jug.GetComponent<InteractableServing>().hasContent);
    }

    [Fact]
    public void TrashCabinetDoorOpensTheBinAndAnItemDroppedInGoesInSmoke()
    {
        KitchenTrash_DoorDelegate cabinet = Scene(() => Kitchen.TrashCabinet(At(11f, 0.8f)));
        Interactable peel = Scene(() => Kitchen.Item("Peel", At(8f), InteractableType.FRUIT, typeof(InteractableDisposable)));
        Assert.False(cabinet.TrashDetector.activeSelf);
        // Tapping the cabinet opens it. After 0.5 s the trash detector is on and the bin has slid
        // to −0.5 in depth.
        Play.Tap(cabinet.transform.position);
        Engine.Run(0.5f);
        Assert.True(cabinet.TrashDetector.activeSelf);
        Assert.Equal(-0.5f, cabinet.KitchenTrash.transform.localPosition.z, 2);

        // Dropping the peel on the detector disposes of it in smoke and leaves it busy.
        DropOn(peel, cabinet.TrashDetector.transform);
        Assert.Contains(SceneSound.instance.OnSmoke, AudioSource.played);
        Assert.True(peel.GetBusy());
        // A second tap closes the cabinet and turns the detector off again.
        Play.Tap(cabinet.transform.position);
        Engine.Run(0.5f);
        Assert.False(cabinet.TrashDetector.activeSelf);
    }

    [Fact]
    public void BinLidOpensWhileADisposableHoversAndTheItemIsDisposedOnDrop()
    {
        Bin bin = Scene(() => Kitchen.Bin(At(11f, 0.8f)));
        Interactable peel = Scene(() => Kitchen.Item("Peel", At(8f), InteractableType.FRUIT, typeof(InteractableDisposable)));
        // The peel is held over the bin without being released, so the lid opens only while it
        // hovers.
        Play.Drag(peel.transform.position, Play.Below(bin.transform.position));
        Engine.Run(0.5f);
        // The open lid reads 280° on x, as Unity reports the angle in 0–360. After the drop and
        // 0.5 s it is back at 0°.
        Assert.Equal(280f, bin.BinTopView.localEulerAngles.x, 1);
        Play.Release();
        Assert.Contains(SceneSound.instance.OnSmoke, AudioSource.played);
        Assert.True(peel.GetBusy());
        Engine.Run(0.5f);
        Assert.Equal(0f, bin.BinTopView.localEulerAngles.x, 1);
    }

    [Fact]
    public void DishwasherRackSlidesOutWithItsDoor()
    {
        Dishwasher_OpenClose dishwasher = Scene(() => Kitchen.Dishwasher(At(11f, 0.8f)));
        // Each tap toggles the door. The rack goes to −1 in depth when open and back to −0.22 when
        // closed, each after 0.4 s.
        Play.Tap(dishwasher.transform.position);
        Engine.Run(0.4f);
        Assert.Equal(-1f, dishwasher.DishwasherTray.localPosition.z, 2);
        Play.Tap(dishwasher.transform.position);
        Engine.Run(0.4f);
        Assert.Equal(-0.22f, dishwasher.DishwasherTray.localPosition.z, 2);
    }

    [Fact]
    public void SaltShakesWithParticlesWhileDraggedAndRestsOnDrop()
    {
        SaltPepper_DropParticles salt = Scene(() => Kitchen.Salt(At(10f)));
        // Dragging the salt up to height 2.5 turns it over, its view at 165°–195° on z, and plays
        // its particles.
        Play.Drag(salt.transform.position, At(11f, 2.5f));
        Engine.Run(0.5f);
        Assert.True(salt.Particles.activeSelf);
        Assert.True(salt.Particles.GetComponent<ParticleSystem>().isPlaying);
        Assert.InRange(salt.VesselView.localEulerAngles.z, 165f, 195f);
        // On release the particles are switched off and the vessel view goes back to local zero.
        Play.Release();
        Engine.Run(0.3f);
        Assert.False(salt.Particles.activeSelf);
        Assert.Equal(Vector3.zero, salt.VesselView.localPosition);
    }
}
