/*
 * Fonctions de page appelées depuis le C# (IJSRuntime) par Partage.Composants et Partage.Helpers.
 * Script simple (pas de module) : chaque fonction est définie sur window.
 * Aucune fonction ne lève d'exception quand un élément est absent : elle renvoie false, null ou 0.
 */
(function () {
    'use strict';

    // ----- Outils internes -----

    // Premier élément portant la classe donnée, dans racine (ou le document)
    function premierParClasse(className, racine) {
        if (!className) {
            return null;
        }
        return (racine || document).getElementsByClassName(className)[0] || null;
    }

    // Dimensions au format attendu par BrowserDimension (Height et Width entiers, Ratio décimal)
    function dimensions(height, width) {
        return {
            height: Math.round(height),
            width: Math.round(width),
            ratio: window.devicePixelRatio || 1
        };
    }

    function userAgent() {
        return navigator.userAgent || '';
    }

    // Texte du libellé associé à un champ MudBlazor (label du mud-input-control)
    function libelleChamp(element) {
        var controle = element.closest('.mud-input-control');
        var label = controle ? controle.querySelector('label.mud-input-label, .mud-input-label') : null;
        return label ? label.textContent.trim() : '';
    }

    // ----- Dimensions -----

    // Dimensions de la fenêtre du navigateur
    window.getDimensions = function () {
        return dimensions(window.innerHeight, window.innerWidth);
    };

    // Dimensions du premier élément de classe className, cherché dans l'élément de classe container si fourni
    window.getDimensionsElement = function (className, container) {
        var racine = document;
        if (container) {
            racine = premierParClasse(container);
            if (!racine) {
                return null;
            }
        }
        var element = premierParClasse(className, racine);
        if (!element) {
            return null;
        }
        var rect = element.getBoundingClientRect();
        return dimensions(rect.height, rect.width);
    };

    // Hauteur de l'élément en pourcentage de la hauteur de la fenêtre (0 si absent)
    window.getPourcentageElement = function (className) {
        var element = premierParClasse(className);
        if (!element || !window.innerHeight) {
            return 0;
        }
        var pourcentage = element.getBoundingClientRect().height / window.innerHeight * 100;
        return Math.round(pourcentage * 100) / 100;
    };

    // Variable CSS sur la racine du document (ex : --height-dialog-content)
    window.setVariable = function (name, value) {
        if (!name) {
            return;
        }
        var nom = name.indexOf('--') === 0 ? name : '--' + name;
        document.documentElement.style.setProperty(nom, value);
    };

    // ----- Détection du poste -----

    // iPad, y compris iPadOS qui se présente comme un Mac tactile
    window.isIpad = function () {
        if (/iPad/i.test(userAgent())) {
            return true;
        }
        return /Mac/i.test(navigator.platform || '') && (navigator.maxTouchPoints || 0) > 1;
    };

    // iPad Pro : iPad dont le plus grand côté de l'écran fait au moins 1194 points
    window.isIpadPro = function () {
        return window.isIpad() && Math.max(screen.width, screen.height) >= 1194;
    };

    // Tablette : iPad, Android sans « Mobile », ou autre tablette connue
    window.isTablet = function () {
        var ua = userAgent();
        return window.isIpad()
            || (/Android/i.test(ua) && !/Mobile/i.test(ua))
            || /Tablet|PlayBook|Silk|Kindle/i.test(ua);
    };

    // Poste Windows
    window.EstWindows = function () {
        var plateforme = (navigator.userAgentData && navigator.userAgentData.platform) || navigator.platform || '';
        return /^Win/i.test(plateforme) || /Windows/i.test(userAgent());
    };

    // ----- Accessibilité -----

    // Libellé ARIA de la dialog MudBlazor dont l'identifiant (Guid) est donné
    window.setDialogAriaLabel = function (id, label) {
        if (!id) {
            return false;
        }
        var element = document.getElementById(id)
            || document.getElementById('_' + id)
            || document.getElementById('_' + String(id).replace(/-/g, ''));
        if (!element) {
            return false;
        }
        var dialogue = element.closest('[role="dialog"]') || element;
        if (!dialogue.hasAttribute('role')) {
            dialogue.setAttribute('role', 'dialog');
        }
        dialogue.setAttribute('aria-label', label || '');
        return true;
    };

    // Rôle checkbox et état coché sur les cases à cocher MudBlazor (l'input natif est masqué)
    window.setCheckboxRole = function () {
        document.querySelectorAll('input.mud-checkbox-input, .mud-checkbox input[type="checkbox"]').forEach(function (input) {
            var cible = input.parentElement;
            if (!cible) {
                return;
            }
            cible.setAttribute('role', 'checkbox');
            cible.setAttribute('aria-checked', input.indeterminate ? 'mixed' : String(input.checked));
            if (!cible.hasAttribute('aria-label')) {
                var label = input.closest('label');
                var texte = (label ? label.textContent.trim() : '') || input.getAttribute('aria-label') || 'Case à cocher';
                cible.setAttribute('aria-label', texte);
            }
        });
        return true;
    };

    // Rôles des listes déroulantes, listes et éléments de liste MudBlazor qui n'en ont pas
    window.setAccessibilityRole = function () {
        document.querySelectorAll('.mud-select .mud-input-slot').forEach(function (champ) {
            if (!champ.hasAttribute('role')) {
                champ.setAttribute('role', 'combobox');
            }
            if (!champ.hasAttribute('aria-label')) {
                champ.setAttribute('aria-label', libelleChamp(champ) || 'Liste de choix');
            }
        });
        document.querySelectorAll('.mud-list:not([role])').forEach(function (liste) {
            liste.setAttribute('role', 'list');
        });
        document.querySelectorAll('.mud-list-item:not([role])').forEach(function (item) {
            item.setAttribute('role', 'listitem');
        });
        return true;
    };

    // Libellés ARIA des champs numériques MudBlazor et de leurs boutons d'incrément
    window.setNumericFieldAriaLabel = function () {
        document.querySelectorAll('.mud-input-numeric-spin').forEach(function (spin) {
            var controle = spin.closest('.mud-input-control');
            var input = controle ? controle.querySelector('input') : null;
            var libelle = libelleChamp(spin) || 'Valeur numérique';
            if (input && !input.hasAttribute('aria-label')) {
                input.setAttribute('aria-label', libelle);
            }
            var boutons = spin.querySelectorAll('button');
            if (boutons[0]) {
                boutons[0].setAttribute('aria-label', 'Augmenter ' + libelle);
            }
            if (boutons[1]) {
                boutons[1].setAttribute('aria-label', 'Diminuer ' + libelle);
            }
        });
        return true;
    };

    // Libellé ARIA d'un tableau (grille) et de ses tables HTML
    window.setAccessibilityTableau = function (id, label) {
        var grille = id ? document.getElementById(id) : null;
        if (!grille) {
            return false;
        }
        grille.setAttribute('aria-label', label || '');
        grille.querySelectorAll('table').forEach(function (table) {
            if (!table.hasAttribute('aria-label')) {
                table.setAttribute('aria-label', label || '');
            }
        });
        return true;
    };

    // ----- Tableau et liste des dossiers -----

    // Déplace le libellé « dossiers sélectionnés » (id nombre-selection) dans le pied de page (pager) de la grille
    window.injectComposantLibelleSelectionneDataGrid = function () {
        var libelle = document.getElementById('nombre-selection');
        var pager = document.querySelector('.liste-dossiers .e-gridpager')
            || document.querySelector('.liste-dossiers .e-pager');
        if (!libelle || !pager) {
            return false;
        }
        if (pager.contains(libelle)) {
            return true;
        }
        // Placé avant le message de pagination de la grille s'il existe, sinon à la fin
        var message = pager.querySelector('.e-parentmsgbar');
        if (message && message.parentNode) {
            message.parentNode.insertBefore(libelle, message);
        } else {
            pager.appendChild(libelle);
        }
        return true;
    };

    // Marque le premier élément de la liste comme sélectionné si aucun ne l'est
    window.selectFirstMudList = function (className) {
        var listes = className ? document.getElementsByClassName(className) : [];
        for (var i = 0; i < listes.length; i++) {
            var premier = listes[i].querySelector('.mud-list-item');
            if (!premier) {
                continue;
            }
            if (!listes[i].querySelector('.mud-selected-item')) {
                premier.classList.add('mud-selected-item');
                premier.setAttribute('aria-selected', 'true');
            }
            return true;
        }
        return false;
    };

    // Remonte en haut le défilement de l'élément portant la classe donnée
    window.scrollTopListe = function (className) {
        var element = premierParClasse(className);
        if (!element) {
            return false;
        }
        element.scrollTop = 0;
        return true;
    };

    // ----- Divers -----

    // Copie le texte dans le presse-papiers
    window.writeToClipboard = function (text) {
        if (!navigator.clipboard || !navigator.clipboard.writeText) {
            return Promise.resolve(false);
        }
        return navigator.clipboard.writeText(text == null ? '' : String(text))
            .then(function () { return true; })
            .catch(function () { return false; });
    };

    // Clic sur l'élément d'identifiant donné (ex : input fichier masqué)
    window.clickOnElementById = function (id) {
        var element = id ? document.getElementById(id) : null;
        if (!element) {
            return false;
        }
        element.click();
        return true;
    };

    // Téléchargement d'un fichier depuis une URL, avec le nom de fichier proposé au navigateur
    window.telechargerFichierDepuisUrl = function (url, nomFichier) {
        if (!url) {
            return false;
        }
        var lien = document.createElement('a');
        lien.href = url;
        lien.download = nomFichier || '';
        lien.rel = 'noopener';
        lien.style.display = 'none';
        document.body.appendChild(lien);
        lien.click();
        document.body.removeChild(lien);
        return true;
    };

    // Remplace l'adresse affichée par le segment donné (relatif à la base de l'application), sans navigation
    window.ChangeUrl = function (segment) {
        if (segment == null || !window.history || !window.history.replaceState) {
            return false;
        }
        // Base de l'application (<base href>), sinon racine du site
        var base = document.querySelector('base') ? document.baseURI : window.location.origin + '/';
        var url = new URL(String(segment), base);
        window.history.replaceState(window.history.state, '', url.href);
        return true;
    };
})();
