// The functions the pages call through JS interop.

// The top navigation casts a shadow once the page is scrolled.
function activateScrollNav() {
    var nav = document.getElementById("top-nav");
    window.onscroll = function () {
        nav.classList.toggle("shadow", window.scrollY > 0);
    };
}

function ScrollUp() {
    window.scrollTo(0, 0);
}

// Opens the first DeckView on the page.
function showFirstDeckView() {
    var deckView = document.querySelector("details.deck-view");
    if (deckView) {
        deckView.open = true;
    }
}
