#!/usr/bin/env python3
"""Writes src/Assets/Resources/Data/X.bytes from each data/X.tsv, in the layout DataManager's readers read.

A .tsv's first line names its columns as TYPE:name, TYPE one of
  i  int32     h  int16     l  int64     f  float32     b  byte
  s  string (int16 byte length, then UTF-8 bytes)
Every other line is a row; a cell holding just " repeats the cell to its left (the Text table's
language columns). A .bytes file is an int32 row count, then the rows, little-endian.
Lines starting with # are comments. Run: python3 data/make_tables.py
"""
import glob, os, struct

HERE = os.path.dirname(os.path.abspath(__file__))
OUT = os.path.join(HERE, '..', 'src', 'Assets', 'Resources', 'Data')
PACK = {'i': '<i', 'h': '<h', 'l': '<q', 'f': '<f', 'b': '<B'}


def field(kind, text):
    if kind == 's':
        data = text.replace('\\n', '\n').encode('utf-8')
        return struct.pack('<h', len(data)) + data
    return struct.pack(PACK[kind], float(text) if kind == 'f' else int(text))


def main():
    os.makedirs(OUT, exist_ok=True)
    for path in sorted(glob.glob(os.path.join(HERE, '*.tsv'))):
        lines = [l.rstrip('\n') for l in open(path, encoding='utf-8') if l.strip() and not l.startswith('#')]
        kinds = [c.split(':', 1)[0] for c in lines[0].split('\t')]
        rows = [l.split('\t') for l in lines[1:]]
        for row in rows:
            for c in range(1, len(row)):
                if row[c] == '"':
                    row[c] = row[c - 1]
        out = bytearray(struct.pack('<i', len(rows)))
        for n, row in enumerate(rows):
            if len(row) != len(kinds):
                raise SystemExit(f'{path}: row {n + 1} has {len(row)} fields, the header {len(kinds)}')
            for kind, text in zip(kinds, row):
                out += field(kind, text)
        name = os.path.splitext(os.path.basename(path))[0]
        with open(os.path.join(OUT, name + '.bytes'), 'wb') as f:
            f.write(out)
        print(f'{name}.bytes: {len(rows)} rows')


if __name__ == '__main__':
    main()
